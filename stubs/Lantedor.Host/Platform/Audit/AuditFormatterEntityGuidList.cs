// Stand-in for the host platform's audit library (Lantedor.Platform.Audit): formatter of an audited list of entity
// ids; an entry holds the ids before and after, comma separated.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Lantedor.Platform.Audit
{
    public class AuditFormatterEntityGuidList : AuditFormatter
    {
        public override IEnumerable<AuditData> GetAuditData(AuditDataStorage auditDataStorage, AuditAttribute auditAttribute)
        {
            string oldIds = Join(auditDataStorage.OldValue as IEnumerable<Guid>);
            string newIds = Join(auditDataStorage.NewValue as IEnumerable<Guid>);
            if (oldIds != newIds)
            {
                yield return new AuditData(auditDataStorage.EntityId, auditDataStorage.PropertyId, oldIds, newIds);
            }
        }

        public override AuditDataDisplay Translate(AuditData data, AuditAttribute auditAttribute, CultureInfo culture = null)
            => new AuditDataDisplay(data)
            {
                Message = string.Join(" ", GetNames(data, culture), auditAttribute.GetPropertyDescription(culture), data.OldValue, data.NewValue)
            };

        private static string Join(IEnumerable<Guid> ids) => ids == null ? string.Empty : string.Join(",", ids.OrderBy(id => id));
    }
}
