// Stand-in for the host platform's explorer of a server's file system (asked through its role).
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Lantedor.Synergis.Common.Interfaces.Services
{
    public interface IFileSystemExplorer
    {
        Task<bool> DirectoryExistsAsync(string path);

        Task<bool> FileExistsAsync(string path);

        Task<bool> CreateDirectoryAsync(string path);

        Task<IEnumerable<DriveItemInfo>> GetDrivesAsync();

        /// <summary>The folders under that path, and its files too when <paramref name="includeFiles"/> is set.</summary>
        Task<IEnumerable<FileSystemItemInfo>> GetFileSystemEntriesAsync(string path, bool includeDirectories, bool includeFiles);
    }
}
