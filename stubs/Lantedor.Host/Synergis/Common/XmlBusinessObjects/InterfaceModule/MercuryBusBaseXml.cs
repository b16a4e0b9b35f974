// Stand-in for the host platform's settings of a Mercury bus controller (the unit's downstream controller): encryption of its bus.
namespace Lantedor.Synergis.Common.XmlBusinessObjects.InterfaceModule
{
    public class MercuryBusBaseXml : MercuryInterfaceXml
    {
        public string EncryptionKey { get; set; }
    }
}
