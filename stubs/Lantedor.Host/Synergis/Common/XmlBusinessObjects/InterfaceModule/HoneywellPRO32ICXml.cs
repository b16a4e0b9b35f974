// Stand-in for the host platform's settings of a Honeywell PRO32IC controller: the baud rates of its ports.
namespace Lantedor.Synergis.Common.XmlBusinessObjects.InterfaceModule
{
    public class HoneywellPRO32ICXml : MercuryBusBaseXml
    {
        public uint Port2BaudRate { get; set; }
        public uint Port3BaudRate { get; set; }
    }
}
