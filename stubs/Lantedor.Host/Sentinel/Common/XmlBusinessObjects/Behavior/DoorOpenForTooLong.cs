// Stand-in for the host platform's "door open too long" behaviour of a door, kept as XML: how long the door may stay open.
using System.IO;
using System.Xml.Serialization;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.Behavior
{
    public class DoorOpenForTooLong
    {
        private static readonly XmlSerializer s_serializer = new XmlSerializer(typeof(DoorOpenForTooLong));

        /// <summary>In seconds.</summary>
        public uint DoorOpenedForTooLongDelay { get; set; }

        public static DoorOpenForTooLong Deserialize(string xml)
        {
            using (var reader = new StringReader(xml))
                return (DoorOpenForTooLong)s_serializer.Deserialize(reader);
        }
    }
}
