// Stand-in for the host platform's interface-module specific XML base.
using System;

namespace Lantedor.Synergis.Common.XmlBusinessObjects.InterfaceModule
{
    public abstract class InterfaceModuleSpecificXmlBase
    {
    }
}
