// Stand-in for the host platform's settings of a EP4502 controller.
namespace Lantedor.Synergis.Common.XmlBusinessObjects.InterfaceModule
{
    public class MercuryEP4502Xml : MercuryBusBaseXml
    {
    }
}
