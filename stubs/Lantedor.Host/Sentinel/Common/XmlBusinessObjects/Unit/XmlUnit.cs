// Stand-in for the host platform's unit XML business object.
using System;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.Unit
{
    public class XmlUnit
    {
        public class ZoneLinkingMapping
        {
        }
    }
}
