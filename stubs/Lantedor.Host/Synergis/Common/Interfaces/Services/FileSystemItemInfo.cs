// Stand-in for the host platform's description of an entry of a server's file system (name, path, attributes).
using System.IO;

namespace Lantedor.Synergis.Common.Interfaces.Services
{
    public abstract class FileSystemItemInfo
    {
        protected FileSystemItemInfo(string fullName, FileAttributes attributes)
        {
            FullName = fullName;
            Name = Path.GetFileName(fullName.TrimEnd('\\', '/'));
            Attributes = attributes;
        }

        /// <summary>The last segment of <see cref="FullName"/>.</summary>
        public string Name { get; }

        public string FullName { get; }

        public FileAttributes Attributes { get; }
    }
}
