// Stand-in for the host platform's audit library (Lantedor.Platform.Audit): an entity named in an audit entry, kept
// with the entry so its name still reads after the entity is gone.
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Platform.Audit
{
    public class SafeEntityName
    {
        public SafeEntityName()
        {
        }

        public SafeEntityName(Guid id, string name, EntityType type)
        {
            Id = id;
            Name = name;
            Type = type;
        }

        public Guid Id { get; set; }

        public string Name { get; set; }

        public EntityType Type { get; set; }

        /// <summary>The entity as the text an entry stores (<see cref="AuditData.ValueEx"/>).</summary>
        public string Serialize() => AuditData.Serialize(this);

        /// <summary>Reads back what <see cref="Serialize"/> wrote; false when the text is no such entity.</summary>
        public static bool TryDeserialize(string text, out SafeEntityName entity)
        {
            entity = null;
            if (string.IsNullOrEmpty(text) || !text.StartsWith("<" + nameof(SafeEntityName), StringComparison.Ordinal))
            {
                return false;
            }

            try
            {
                entity = AuditData.Deserialize<SafeEntityName>(text);
                return entity != null;
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }
    }
}
