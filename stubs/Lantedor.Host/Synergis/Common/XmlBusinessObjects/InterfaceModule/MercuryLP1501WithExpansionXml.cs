// Stand-in for the host platform's settings of a LP1501 with expansion controller: the baud rates of its ports.
namespace Lantedor.Synergis.Common.XmlBusinessObjects.InterfaceModule
{
    public class MercuryLP1501WithExpansionXml : MercuryBusBaseXml
    {
        public uint PortTB2BaudRate { get; set; }
    }
}
