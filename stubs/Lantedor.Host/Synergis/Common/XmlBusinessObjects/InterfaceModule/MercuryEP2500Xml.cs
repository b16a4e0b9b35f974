// Stand-in for the host platform's settings of a EP2500 controller.
namespace Lantedor.Synergis.Common.XmlBusinessObjects.InterfaceModule
{
    public class MercuryEP2500Xml : MercuryBusBaseXml
    {
    }
}
