// Stand-in for the host platform's settings of a M5-IC controller.
namespace Lantedor.Synergis.Common.XmlBusinessObjects.InterfaceModule
{
    public class MercuryM5ICXml : MercuryBusBaseXml
    {
    }
}
