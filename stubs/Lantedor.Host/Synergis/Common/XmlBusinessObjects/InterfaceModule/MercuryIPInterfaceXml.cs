// Stand-in for the host platform's settings of a Mercury module reached over IP.
namespace Lantedor.Synergis.Common.XmlBusinessObjects.InterfaceModule
{
    public class MercuryIPInterfaceXml : MercuryInterfaceXml
    {
        public string IPAddress { get; set; }

        /// <summary>The module's address, or null when it has none or it does not parse.</summary>
        public System.Net.IPAddress GetIPAddress() => System.Net.IPAddress.TryParse(IPAddress, out var ip) ? ip : null;
    }
}
