// Stand-in for the host platform's settings of a LP2500 controller: the baud rates of its ports.
namespace Lantedor.Synergis.Common.XmlBusinessObjects.InterfaceModule
{
    public class MercuryLP2500Xml : MercuryBusBaseXml
    {
        public uint Port2BaudRate { get; set; }
        public uint Port3BaudRate { get; set; }
    }
}
