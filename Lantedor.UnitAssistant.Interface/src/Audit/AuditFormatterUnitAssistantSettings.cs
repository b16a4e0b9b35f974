/*
 * Audits settings by parsing the old and new key-value dictionaries into UnitAssistantSettings
 * objects, then returning whatever AuditExtractionEngine produces for the entity from that pair.
 */
using System.Collections.Generic;
using Lantedor.Platform.Audit;
using Lantedor.UnitAssistant.Interface.Settings;

namespace Lantedor.UnitAssistant.Interface.Audit
{
    internal class AuditFormatterUnitAssistantSettings : AuditFormatter
    {
        public override IEnumerable<AuditData> GetAuditData(AuditDataStorage auditDataStorage, AuditAttribute auditAttribute)
        {
            // The cast is to the concrete Dictionary type, unlike the IDictionary cast in the
            // unaudited formatter; any other dictionary implementation is parsed as empty.
            var oldSettingsDictionary = (auditDataStorage.OldValue as Dictionary<string, string>) ?? new Dictionary<string, string>();
            var newSettingsDictionary = auditDataStorage.NewValue as Dictionary<string, string> ?? new Dictionary<string, string>();
            
            //convert dictionary of strings in UnitAssistantSettings
            var unitAssistantSettingsOldValue = UnitAssistantSettings.Parse(oldSettingsDictionary);
            var unitAssistantSettingsNewValue = UnitAssistantSettings.Parse(newSettingsDictionary);

            //use core compare and auditextractionengine tool
            return AuditExtractionEngine.GetAuditData(auditDataStorage.EntityId, unitAssistantSettingsOldValue, unitAssistantSettingsNewValue);
        }
    }
}
