// Stand-in for the host platform's settings of a Honeywell PRO32IC controller.
namespace Lantedor.Synergis.Common.XmlBusinessObjects.InterfaceModule
{
    public class HoneywellPRO32ICXml : MercuryBusBaseXml
    {
    }
}
