// Stand-in for the host platform's description of a drive on a server (name, kind, size).
using System.IO;

namespace Lantedor.Synergis.Common.Interfaces.Services
{
    public class DriveItemInfo
    {
        public DriveItemInfo(string name, DriveType driveType, ulong totalSize)
        {
            Name = name;
            DriveType = driveType;
            TotalSize = totalSize;
        }

        public string Name { get; }

        public DriveType DriveType { get; }

        public ulong TotalSize { get; }
    }
}
