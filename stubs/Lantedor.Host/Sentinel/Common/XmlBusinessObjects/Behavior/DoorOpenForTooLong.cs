// Stand-in for the host platform's "door open too long" behaviour of a door, kept as XML: how long the door may stay open.

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.Behavior
{
    public class DoorOpenForTooLong
    {
        /// <summary>In seconds.</summary>
        public uint DoorOpenedForTooLongDelay { get; set; }

        public static DoorOpenForTooLong Deserialize(string xml) => XmlText.Deserialize<DoorOpenForTooLong>(xml);
    }
}
