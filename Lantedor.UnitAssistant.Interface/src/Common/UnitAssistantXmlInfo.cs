/*
 * JSON-serialized info holding the unit assistant settings as a string dictionary, audited through
 * the settings formatter. Unknown JSON members are kept in AdditionalData so they survive a
 * read-and-write round trip.
 */
using System.Collections.Generic;

using Lantedor.UnitAssistant.Interface.Audit;
using Lantedor.Platform.Audit;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Lantedor.UnitAssistant.Interface.Settings;

namespace Lantedor.UnitAssistant.Interface.Common
{
    public class UnitAssistantXmlInfo : IAuditable
    {
        [JsonExtensionData]
        public IDictionary<string, JToken> AdditionalData { get; set; } = new Dictionary<string, JToken>();

        [CustomAudit("EE4720E5-7FD3-4029-8E69-C984765C8C1B", 7281, typeof(AuditFormatterUnitAssistantSettings))]
        public Dictionary<string, string> UnitAssistantSettings { get; set; } = new UnitAssistantSettings().ToDictionary();
    }
}
