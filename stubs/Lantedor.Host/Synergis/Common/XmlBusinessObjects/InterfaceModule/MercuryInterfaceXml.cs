// Stand-in for the host platform's settings of a module on a Mercury controller: its address on its port (-1 when it has none).
using Lantedor.AccessControl.Common.Enumerations;

namespace Lantedor.Synergis.Common.XmlBusinessObjects.InterfaceModule
{
    public class MercuryInterfaceXml : InterfaceModuleSpecificXmlBase, IInterfaceModuleSpecificXml
    {
        public int Address { get; set; } = -1;

        public MercuryPort Port { get; set; }
    }
}
