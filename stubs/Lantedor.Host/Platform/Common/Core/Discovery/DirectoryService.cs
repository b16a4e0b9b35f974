// Stand-in for the host platform's directory server found by discovery on the network (Lantedor.Platform.Common.Core.Discovery.DirectoryService).
namespace Lantedor.Platform.Common.Core.Discovery
{
    public class DirectoryService
    {
    }
}
