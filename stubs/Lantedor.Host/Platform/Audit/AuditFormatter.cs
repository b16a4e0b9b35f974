// Stand-in for the host platform's audit library (Lantedor.Platform.Audit): base of the formatters that turn a
// property change into audit entries and an entry into a displayed message.
using System;
using System.Collections.Generic;
using System.Globalization;
using Lantedor.Sentinel.Resources;

namespace Lantedor.Platform.Audit
{
    public abstract class AuditFormatter
    {
        /// <summary>One entry, with both values as text, when the value changed.</summary>
        public virtual IEnumerable<AuditData> GetAuditData(AuditDataStorage auditDataStorage, AuditAttribute auditAttribute)
        {
            if (!Equals(auditDataStorage.OldValue, auditDataStorage.NewValue))
            {
                yield return new AuditData(auditDataStorage.EntityId, auditDataStorage.PropertyId,
                    auditDataStorage.OldValue?.ToString() ?? string.Empty, auditDataStorage.NewValue?.ToString() ?? string.Empty);
            }
        }

        /// <summary>The entry as a message: the property's description, then the old and the new value.</summary>
        public virtual AuditDataDisplay Translate(AuditData data, AuditAttribute auditAttribute, CultureInfo culture = null)
            => new AuditDataDisplay(data, $"{auditAttribute.GetPropertyDescription(culture)}: {data.OldValue} -> {data.NewValue}");

        /// <summary>
        /// The names of the entities the entry is about. The host reads them from its directory, which is not here:
        /// the entity is named by its id.
        /// </summary>
        protected virtual AuditEntityNames GetNames(AuditData data, CultureInfo culture)
        {
            SafeEntityName.TryDeserialize(data.ValueEx, out var target);
            return new AuditEntityNames(CreateSafeEntityName(data.EntityId), target);
        }

        protected string GetResourceString(int resourceId, CultureInfo culture)
            => TLanguage.GetString(resourceId, culture);

        /// <summary>The directory entities are read from (none unless the host sets it).</summary>
        public Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IEntityManager EntityManager { get; set; }

        /// <summary>The entity of that id, null when it is unknown or there is no directory.</summary>
        protected Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity GetEntity(Guid entityId)
            => entityId == Guid.Empty ? null : EntityManager?.GetEntity<Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity>(entityId);

        /// <summary>The entity as an entry keeps it: its name from the directory, else its id.</summary>
        protected SafeEntityName CreateSafeEntityName(Guid entityId)
        {
            var entity = GetEntity(entityId);
            return new SafeEntityName(entityId, entity?.Name ?? entityId.ToString(), entity?.Type ?? Lantedor.Synergis.Common.Enumerations.EntityType.Unknown);
        }
    }
}
