// Stand-in for the host platform's settings of a Mercury module reached over IP.
namespace Lantedor.Synergis.Common.XmlBusinessObjects.InterfaceModule
{
    public class MercuryIPInterfaceXml : MercuryInterfaceXml
    {
        public string IPAddress { get; set; }
    }
}
