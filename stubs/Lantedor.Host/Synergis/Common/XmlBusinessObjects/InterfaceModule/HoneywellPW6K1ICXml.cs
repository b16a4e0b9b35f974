// Stand-in for the host platform's settings of a Honeywell PW6K1IC controller.
namespace Lantedor.Synergis.Common.XmlBusinessObjects.InterfaceModule
{
    public class HoneywellPW6K1ICXml : MercuryBusBaseXml
    {
    }
}
