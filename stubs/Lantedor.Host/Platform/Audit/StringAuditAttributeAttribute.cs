// Stand-in for the host platform's audit marker of a text setting (audit id and display-name resource).
using System;

namespace Lantedor.Platform.Audit
{
    [AttributeUsage(AttributeTargets.Property)]
    public class StringAuditAttributeAttribute : Attribute
    {
        public StringAuditAttributeAttribute(string id, int nameResourceId) { Id = new Guid(id); NameResourceId = nameResourceId; }
        public Guid Id { get; }
        public int NameResourceId { get; }
    }
}
