/*
 * Records changes to a property held as a GUID and turns them into readable audit text.
 * GetAuditData converts the stored old and new values to strings. Translate later builds the
 * display message from a resource string.
 */
namespace Lantedor.Synergis.Common.XmlBusinessObjects.IntrusionDetection.Auditing.Formatters
{
    using Lantedor.Platform.Audit;
    using Lantedor.Sentinel.Resources;
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    internal class AuditFormatterIntrusionInputTypeDefinitionCustomIcon : AuditFormatter
    {
        public override IEnumerable<AuditData> GetAuditData(AuditDataStorage auditDataStorage, AuditAttribute auditAttribute)
        {
            // The `as Guid?` cast yields null when the stored value is not a Guid, so any other
            // value is written as an empty string.
            Guid? oldValue = auditDataStorage.OldValue as Guid?;
            Guid? newValue = auditDataStorage.NewValue as Guid?;
            yield return new AuditData(auditDataStorage.EntityId, auditDataStorage.PropertyId, (oldValue == null) ? string.Empty : oldValue.ToString(), (newValue == null) ? string.Empty : newValue.ToString());
        }

        public override AuditDataDisplay Translate(AuditData data, AuditAttribute auditAttribute, CultureInfo culture = null)
        {
            // The resource string receives two arguments: the names from the base class and the
            // record's ValueEx.
            return new AuditDataDisplay(data.EntityId, data.PropertyId) { Message = string.Format(TLanguage.GetString(0x3afe, culture), base.GetNames(data, culture), data.ValueEx) };
        }
    }
}
