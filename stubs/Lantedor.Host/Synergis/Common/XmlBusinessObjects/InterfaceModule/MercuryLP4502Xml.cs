// Stand-in for the host platform's settings of a LP4502 controller.
namespace Lantedor.Synergis.Common.XmlBusinessObjects.InterfaceModule
{
    public class MercuryLP4502Xml : MercuryBusBaseXml
    {
    }
}
