// Stand-in for the host platform's settings of a MS-ICS controller: the baud rates of its ports.
namespace Lantedor.Synergis.Common.XmlBusinessObjects.InterfaceModule
{
    public class MercuryMSICSXml : MercuryBusBaseXml
    {
        public uint PortTB2BaudRate { get; set; }
        public uint RibbonBaudRate { get; set; }

        public int DipSwitch { get; set; }
    }
}
