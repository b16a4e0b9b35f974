// Stand-in for the host platform's Mercury input-specific settings.
using System;
using Lantedor.Sentinel.Common.XmlBusinessObjects;

namespace Lantedor.Synergis.Common.XmlBusinessObjects.InterfaceModule.Mercury
{
    public class MercuryInputSpecificXml : XmlBusinessObjectBase
    {
    }
}
