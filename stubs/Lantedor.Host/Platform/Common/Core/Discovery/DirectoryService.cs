// Stand-in for the host platform's directory server found by discovery on the network (Lantedor.Platform.Common.Core.Discovery.DirectoryService).
namespace Lantedor.Platform.Common.Core.Discovery
{
    public class DirectoryService
    {
        /// <summary>The host name of the server.</summary>
        public string Name { get; set; }


        /// <summary>The host name the directory answered from.</summary>
        public string HostName { get; set; }

        /// <summary>The port it listens on; 0 when the discovery gave none.</summary>
        public int Port { get; set; }

        /// <summary>The directory as the user sees it: its host name, followed by ":port" when a port is known.</summary>
        public string ToDisplay() => Port > 0 ? HostName + ":" + Port.ToString(System.Globalization.CultureInfo.InvariantCulture) : HostName ?? Name;
    }
}
