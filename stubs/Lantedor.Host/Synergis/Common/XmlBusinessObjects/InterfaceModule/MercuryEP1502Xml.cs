// Stand-in for the host platform's settings of a EP1502 controller: the baud rates of its ports.
namespace Lantedor.Synergis.Common.XmlBusinessObjects.InterfaceModule
{
    public class MercuryEP1502Xml : MercuryBusBaseXml
    {
        public uint PortTB3BaudRate { get; set; }
    }
}
