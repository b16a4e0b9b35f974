// Stand-in for the host platform's settings of a EP1502 controller.
namespace Lantedor.Synergis.Common.XmlBusinessObjects.InterfaceModule
{
    public class MercuryEP1502Xml : MercuryBusBaseXml
    {
    }
}
