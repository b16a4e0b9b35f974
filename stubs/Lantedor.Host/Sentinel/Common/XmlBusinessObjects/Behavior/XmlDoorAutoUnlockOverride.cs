// Stand-in for the host platform's XML form of a door's auto-unlock override; a new one overrides nothing (an empty period).
using System;
using Lantedor.Sentinel.Common.Interfaces.XmlBusinessObject;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.Behavior
{
    public class XmlDoorAutoUnlockOverride : IDoorAutoUnlockOverride
    {
        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public bool IsUnlocking { get; set; }

        public string Serialize() => XmlText.Serialize(this);

        public static XmlDoorAutoUnlockOverride Deserialize(string xml) => XmlText.Deserialize<XmlDoorAutoUnlockOverride>(xml);
    }
}
