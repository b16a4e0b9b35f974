// Stand-in for the host platform's settings of a LP1502 controller.
namespace Lantedor.Synergis.Common.XmlBusinessObjects.InterfaceModule
{
    public class MercuryLP1502Xml : MercuryBusBaseXml
    {
    }
}
