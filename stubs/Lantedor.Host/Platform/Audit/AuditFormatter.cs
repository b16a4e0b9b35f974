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
        protected virtual string GetNames(AuditData data, CultureInfo culture)
            => data.EntityId.ToString();

        protected string GetResourceString(int resourceId, CultureInfo culture)
            => TLanguage.GetString(resourceId, culture);
    }
}
