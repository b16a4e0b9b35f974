using System;
using System.IO;

namespace TelroTo.Business.Helpers
{
    /// <summary>Free disk space checks on the drive that holds a path.</summary>
    public class FileHelper : IFileHelper
    {
        /// <summary>The least free space (1 GiB) a drive must keep for the update service to work.</summary>
        public const long MinimumFreeDiskSpaceBytes = 1L << 30;

        /// <summary>True when the drive holding <paramref name="location"/> has at least <paramref name="fileSize"/> bytes free.</summary>
        public bool HasAvailableSpace(long fileSize, string location)
        {
            return GetAvailableFreeSpace(location) >= fileSize;
        }

        /// <summary>
        /// False when the drive of <paramref name="path"/> cannot be read; otherwise true, with
        /// <paramref name="hasAvailableDiskSpace"/> telling whether it keeps MinimumFreeDiskSpaceBytes free.
        /// </summary>
        public bool TryValidateAvailableDiskSpace(string path, out bool hasAvailableDiskSpace)
        {
            hasAvailableDiskSpace = false;
            try
            {
                hasAvailableDiskSpace = GetAvailableFreeSpace(path) >= MinimumFreeDiskSpaceBytes;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static long GetAvailableFreeSpace(string path)
        {
            if (string.IsNullOrWhiteSpace(path)) throw new ArgumentNullException(nameof(path));
            var root = Path.GetPathRoot(Path.GetFullPath(path));
            return new DriveInfo(root).AvailableFreeSpace;
        }
    }
}
