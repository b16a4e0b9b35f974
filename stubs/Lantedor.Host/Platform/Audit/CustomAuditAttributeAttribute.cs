// Stand-in for the host platform's audit marker of a setting shown through a formatter.
using System;

namespace Lantedor.Platform.Audit
{
    [AttributeUsage(AttributeTargets.Property)]
    public class CustomAuditAttributeAttribute : Attribute
    {
        public CustomAuditAttributeAttribute(string id, int nameResourceId, Type formatter) { Id = new Guid(id); NameResourceId = nameResourceId; Formatter = formatter; }
        public Guid Id { get; }
        public int NameResourceId { get; }
        public Type Formatter { get; }
    }
}
