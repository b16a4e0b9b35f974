// Stand-in for the host platform's description of a file on a server (its size and extension).
using System.IO;

namespace Lantedor.Synergis.Common.Interfaces.Services
{
    public class FileItemInfo : FileSystemItemInfo
    {
        public FileItemInfo(string fullName, FileAttributes attributes, long length)
            : base(fullName, attributes)
        {
            Length = length;
            Extension = Path.GetExtension(fullName);
        }

        /// <summary>The size in bytes.</summary>
        public long Length { get; }

        /// <summary>The extension of the name, with its dot (empty when it has none).</summary>
        public string Extension { get; }
    }
}
