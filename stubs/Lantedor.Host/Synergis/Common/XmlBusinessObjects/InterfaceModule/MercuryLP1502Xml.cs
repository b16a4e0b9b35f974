// Stand-in for the host platform's settings of a LP1502 controller: the baud rates of its ports.
namespace Lantedor.Synergis.Common.XmlBusinessObjects.InterfaceModule
{
    public class MercuryLP1502Xml : MercuryBusBaseXml
    {
        public uint PortTB3BaudRate { get; set; }
    }
}
