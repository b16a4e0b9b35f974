// Stand-in for the host platform's settings of a EP2500 controller: the baud rates of its ports.
namespace Lantedor.Synergis.Common.XmlBusinessObjects.InterfaceModule
{
    public class MercuryEP2500Xml : MercuryBusBaseXml
    {
        public uint Port2BaudRate { get; set; }
        public uint Port3BaudRate { get; set; }
    }
}
