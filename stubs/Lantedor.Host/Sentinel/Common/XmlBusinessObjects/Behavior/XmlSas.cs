// Stand-in for the host platform's secured area system behaviour of an area, kept as XML: the inputs that override
// the area and lock it down, and which of the two wins.
using System;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.Behavior
{
    public class XmlSas
    {
        public Guid GuidOverride { get; set; }

        public Guid GuidLockDown { get; set; }

        public bool IsLockDownPriority { get; set; }

        public static XmlSas Deserialize(string xml) => XmlText.Deserialize<XmlSas>(xml);
    }
}
