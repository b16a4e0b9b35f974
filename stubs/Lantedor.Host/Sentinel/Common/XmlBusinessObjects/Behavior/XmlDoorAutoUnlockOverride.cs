// Stand-in for the host platform's XML form of a door's auto-unlock override; a new one overrides nothing (an empty period).
using System;
using System.IO;
using System.Xml.Serialization;
using Lantedor.Sentinel.Common.Interfaces.XmlBusinessObject;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.Behavior
{
    public class XmlDoorAutoUnlockOverride : IDoorAutoUnlockOverride
    {
        private static readonly XmlSerializer s_serializer = new XmlSerializer(typeof(XmlDoorAutoUnlockOverride));

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public bool IsUnlocking { get; set; }

        public string Serialize()
        {
            using (var writer = new StringWriter())
            {
                s_serializer.Serialize(writer, this);
                return writer.ToString();
            }
        }

        public static XmlDoorAutoUnlockOverride Deserialize(string xml)
        {
            using (var reader = new StringReader(xml))
                return (XmlDoorAutoUnlockOverride)s_serializer.Deserialize(reader);
        }
    }
}
