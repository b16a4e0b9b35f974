// Stand-in for the host platform's settings of a LP2500 controller.
namespace Lantedor.Synergis.Common.XmlBusinessObjects.InterfaceModule
{
    public class MercuryLP2500Xml : MercuryBusBaseXml
    {
    }
}
