/*
 * Carries a file-protection change as XML: an agent, its cameras, a protection flag and a time
 * span. Start and stop times are kept as strings so their wire format is fixed, and DateTime
 * properties read and write through those strings.
 */
using Lantedor.Sentinel.Common.XmlBusinessObjects;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;

namespace Lantedor.Archiver.Common
{
    [XmlRoot("FileProtection")]
    public class XmlFileProtectionEvent : XmlBusinessObjectBase
    {
        [XmlElement("AgentId")]
        public Guid AgentId { get; set; }

        [XmlArray("Cameras")]
        [XmlArrayItem("Camera")]
        public List<Guid> Cameras { get; set; }

        [XmlElement("Protection")]
        public bool Protection { get; set; }

        [XmlIgnore]
        public DateTime StartTime
        {
            get
            {
                // An empty string reads as DateTime.MinValue; otherwise the text is parsed and
                // converted to UTC.
                return !string.IsNullOrEmpty(StartTimeSerialize) ? DateTime.Parse(StartTimeSerialize).ToUniversalTime() : DateTime.MinValue;
            }
            set
            {
                // Writes the clock reading as given, with a literal Z and millisecond precision,
                // so the value should already be UTC.
                StartTimeSerialize = value.ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture);
            }
        }

        [XmlElement("StartTime")]
        public string StartTimeSerialize { get; set; }

        [XmlIgnore]
        public DateTime StopTime
        {
            get
            {
                return !string.IsNullOrEmpty(StopTimeSerialize) ? DateTime.Parse(StopTimeSerialize).ToUniversalTime() : DateTime.MinValue;
            }
            set
            {
                StopTimeSerialize = value.ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture);
            }
        }

        [XmlElement("StopTime")]
        public string StopTimeSerialize { get; set; }

        public XmlFileProtectionEvent() : base(typeof(XmlFileProtectionEvent))
        {
            Cameras = new List<Guid>();
        }

        public static XmlFileProtectionEvent Deserialize(string xml)
        {
            // Returns null if the base deserializer returns anything other than this type.
            return Deserialize(xml, typeof(XmlFileProtectionEvent), false) as XmlFileProtectionEvent;
        }
    }
}
