// Stand-in for the host platform's settings of a LP4502 controller: the baud rates of its ports.
namespace Lantedor.Synergis.Common.XmlBusinessObjects.InterfaceModule
{
    public class MercuryLP4502Xml : MercuryBusBaseXml
    {
        public uint PortTB2BaudRate { get; set; }
        public uint PortTB3BaudRate { get; set; }
    }
}
