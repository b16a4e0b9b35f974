// Stand-in for the host platform's directory server found by discovery on the network (Lantedor.Platform.Common.Core.Discovery.DirectoryService).
namespace Lantedor.Platform.Common.Core.Discovery
{
    public class DirectoryService
    {
        /// <summary>The host name of the server.</summary>
        public string Name { get; set; }

        /// <summary>The text shown for the server (its host name).</summary>
        public string ToDisplay() => Name;
    }
}
