// Stand-in for the host platform's Mercury output-specific settings.
using System;
using Lantedor.Sentinel.Common.XmlBusinessObjects;

namespace Lantedor.Synergis.Common.XmlBusinessObjects.InterfaceModule.Mercury
{
    public class MercuryOutputSpecificXml : XmlBusinessObjectBase
    {
    }
}
