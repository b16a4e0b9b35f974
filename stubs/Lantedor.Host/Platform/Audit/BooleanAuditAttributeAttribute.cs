// Stand-in for the host platform's audit marker of a yes/no setting (audit id and resources of name and values).
using System;

namespace Lantedor.Platform.Audit
{
    [AttributeUsage(AttributeTargets.Property)]
    public class BooleanAuditAttributeAttribute : Attribute
    {
        public BooleanAuditAttributeAttribute(string id, int nameResourceId, int trueResourceId, int falseResourceId)
        { Id = new Guid(id); NameResourceId = nameResourceId; TrueResourceId = trueResourceId; FalseResourceId = falseResourceId; }
        public Guid Id { get; }
        public int NameResourceId { get; }
        public int TrueResourceId { get; }
        public int FalseResourceId { get; }
    }
}
