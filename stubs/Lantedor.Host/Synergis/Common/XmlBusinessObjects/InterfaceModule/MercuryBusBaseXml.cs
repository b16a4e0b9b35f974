// Stand-in for the host platform's settings of a Mercury bus controller (a downstream controller of the unit): its channel, its encryption and the supervision thresholds of its power inputs.
namespace Lantedor.Synergis.Common.XmlBusinessObjects.InterfaceModule
{
    public class MercuryBusBaseXml : MercuryInterfaceXml
    {
        public string EncryptionKey { get; set; }

        public int ChannelID { get; set; }

        /// <summary>"address:port" of a controller reached over IP; empty on a serial channel.</summary>
        public string ChannelIpPort { get; set; }

        public int NormalLow { get; set; }
        public int NormalLow2 { get; set; }
        public int NormalLow3 { get; set; }
        public int NormalLow4 { get; set; }
        public int NormalHigh { get; set; }
        public int NormalHigh2 { get; set; }
        public int NormalHigh3 { get; set; }
        public int NormalHigh4 { get; set; }
        public int ActiveLow { get; set; }
        public int ActiveLow2 { get; set; }
        public int ActiveLow3 { get; set; }
        public int ActiveLow4 { get; set; }
        public int ActiveHigh { get; set; }
        public int ActiveHigh2 { get; set; }
        public int ActiveHigh3 { get; set; }
        public int ActiveHigh4 { get; set; }

        public System.Net.IPAddress GetIPAddress()
        {
            var separator = ChannelIpPort?.LastIndexOf(':') ?? -1;
            var host = separator < 0 ? ChannelIpPort : ChannelIpPort.Substring(0, separator);
            return System.Net.IPAddress.TryParse(host, out var ip) ? ip : null;
        }

        /// <summary>The port of <see cref="ChannelIpPort"/>, 0 when it gives none.</summary>
        public int GetPort()
        {
            var separator = ChannelIpPort?.LastIndexOf(':') ?? -1;
            return separator >= 0 && int.TryParse(ChannelIpPort.Substring(separator + 1), out var port) ? port : 0;
        }

        public void SetIPAddress(System.Net.IPAddress address, int port)
            => ChannelIpPort = address == null ? string.Empty : address + ":" + port;
    }
}
