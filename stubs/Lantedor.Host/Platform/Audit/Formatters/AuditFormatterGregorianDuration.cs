// Stand-in for the host platform's audit formatter of a GregorianDuration property: the change is recorded with the
// durations' ISO 8601 text.
using System.Collections.Generic;

namespace Lantedor.Platform.Audit.Formatters
{
    public class AuditFormatterGregorianDuration : AuditFormatter
    {
        public override IEnumerable<AuditData> GetAuditData(AuditDataStorage auditDataStorage, AuditAttribute auditAttribute)
        {
            string before = auditDataStorage.OldValue?.ToString() ?? string.Empty;
            string after = auditDataStorage.NewValue?.ToString() ?? string.Empty;
            if (before != after)
                yield return new AuditData(auditDataStorage.EntityId, auditDataStorage.PropertyId, before, after);
        }
    }
}
