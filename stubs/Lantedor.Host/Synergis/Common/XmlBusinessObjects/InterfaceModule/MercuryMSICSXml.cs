// Stand-in for the host platform's settings of a MS-ICS controller.
namespace Lantedor.Synergis.Common.XmlBusinessObjects.InterfaceModule
{
    public class MercuryMSICSXml : MercuryBusBaseXml
    {
    }
}
