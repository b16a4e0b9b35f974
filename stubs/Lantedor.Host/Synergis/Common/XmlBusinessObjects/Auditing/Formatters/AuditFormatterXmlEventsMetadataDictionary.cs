// Stand-in for the host platform's audit formatter of event metadata: the serialized event type an entry names.
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.XmlBusinessObjects.Auditing.Formatters
{
    public class AuditFormatterXmlEventsMetadataDictionary
    {
        [Serializable]
        public class EventTypeAudit
        {
            public EventType Type { get; set; }

            public int SubType { get; set; }
        }
    }
}
