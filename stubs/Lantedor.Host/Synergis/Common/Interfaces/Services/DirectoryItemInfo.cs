// Stand-in for the host platform's description of a folder on a server.
using System.IO;

namespace Lantedor.Synergis.Common.Interfaces.Services
{
    public class DirectoryItemInfo : FileSystemItemInfo
    {
        public DirectoryItemInfo(string fullName, FileAttributes attributes)
            : base(fullName, attributes)
        {
        }
    }
}
