// Stand-in for the host platform's settings of a M5-IC controller: the baud rates of its ports.
namespace Lantedor.Synergis.Common.XmlBusinessObjects.InterfaceModule
{
    public class MercuryM5ICXml : MercuryBusBaseXml
    {
        public uint PortTB2BaudRate { get; set; }
        public uint EnclosureBaudRate { get; set; }
    }
}
