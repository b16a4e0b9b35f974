// Stand-in for the host platform's audit library (Lantedor.Platform.Audit): the entities an audit entry is about, as a
// formatter names them in its message.
namespace Lantedor.Platform.Audit
{
    public class AuditEntityNames
    {
        public AuditEntityNames(SafeEntityName entity, SafeEntityName targetEntity)
        {
            Entity = entity;
            TargetEntity = targetEntity ?? entity;
        }

        /// <summary>The audited entity.</summary>
        public SafeEntityName Entity { get; }

        /// <summary>The entity the change was made to: the one the entry stores, else the audited entity.</summary>
        public SafeEntityName TargetEntity { get; }

        /// <summary>The audited entity's name.</summary>
        public override string ToString() => Entity?.Name ?? string.Empty;

        public static implicit operator string(AuditEntityNames names) => names?.ToString();
    }
}
