using System;
using System.IO;

namespace TelroTo.Business.Helpers
{
    /// <summary>Free disk space checks on the drive that holds a path.</summary>
    public class FileHelper : IFileHelper
    {
        /// <summary>The least free space a drive keeps for the service to call its space valid (1 GB).</summary>
        private const long MinimumFreeSpace = 1024L * 1024 * 1024;

        /// <summary>True when the drive of the location has room for the file.</summary>
        public bool HasAvailableSpace(long fileSize, string location)
        {
            return GetDrive(location).AvailableFreeSpace > fileSize;
        }

        /// <summary>
        /// False when the drive cannot be read; otherwise hasAvailableDiskSpace tells whether it
        /// keeps at least the minimum free space.
        /// </summary>
        public bool TryValidateAvailableDiskSpace(string path, out bool hasAvailableDiskSpace)
        {
            hasAvailableDiskSpace = false;
            try
            {
                hasAvailableDiskSpace = GetDrive(path).AvailableFreeSpace >= MinimumFreeSpace;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static DriveInfo GetDrive(string path)
        {
            return new DriveInfo(Path.GetPathRoot(Path.GetFullPath(path)));
        }
    }
}
