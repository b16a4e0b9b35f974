// Stand-in for the host platform's settings of a LP1501 with expansion controller.
namespace Lantedor.Synergis.Common.XmlBusinessObjects.InterfaceModule
{
    public class MercuryLP1501WithExpansionXml : MercuryBusBaseXml
    {
    }
}
