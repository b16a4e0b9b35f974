/*
 * Audits a color property by storing the old and new values as raw strings and, on display,
 * rendering them as RGB triples inside a localized message. GetAuditData runs when the change is
 * recorded. Translate runs later and needs ValueEx to carry the serialized event type and subtype
 * that name the changed item.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Media;
using Lantedor.Platform.Audit;
using Lantedor.Platform.Audit.Formatters;
using Lantedor.Sentinel.Resources;
using Lantedor.Serialization;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Workflows;
using Lantedor.Synergis.Common.XmlBusinessObjects.Auditing.Formatters;
using Lantedor.Synergis.Routables.Events;

namespace Lantedor.Platform.Windows.Data.Audit.Formatter
{
    public class ColorAuditFormatter : AuditFormatter
    {
        private static string FormatAsString(Color color)
        {
            // Alpha is dropped; for example a color parsed from "#FF8000" prints as "RGB:
            // (255.128.0)".
            return $"RGB: ({color.R}.{color.G}.{color.B})";
        }

        public override IEnumerable<AuditData> GetAuditData(AuditDataStorage auditDataStorage, AuditAttribute auditAttribute)
        {
            // Old and new values must already be strings, since the casts throw
            // InvalidCastException otherwise.
            yield return new AuditData(auditDataStorage.EntityId, auditDataStorage.PropertyId, null, null)
            {
                OldValue = (string)auditDataStorage.OldValue,
                NewValue = (string)auditDataStorage.NewValue
            };
        }

        public override AuditDataDisplay Translate(AuditData data, AuditAttribute auditAttribute, CultureInfo culture = null)
        {
            int msgId;
            using (var reader = new StringReader(data.ValueEx))
            {
                var ev = (AuditFormatterXmlEventsMetadataDictionary.EventTypeAudit)XmlHelpers<AuditFormatterXmlEventsMetadataDictionary.EventTypeAudit>.Serializer.Deserialize(reader);
                var ed = new EventTypeData(ev.Type, ev.SubType);
                msgId = EventBuilder.GetSubtypeName(ed);
            }
            var old = FormatAsString((Color)ColorConverter.ConvertFromString(data.OldValue));
            var @new = FormatAsString((Color)ColorConverter.ConvertFromString(data.NewValue));

            // Resource 14105 is the format string; it receives the subtype name, then the old RGB
            // text, then the new one.
            return new AuditDataDisplay(data) { Message = string.Format(GetResourceString(14105, culture), GetResourceString(msgId, culture), old, @new) };
        }
    }
}
