// Stand-in for the host platform's file dragged from the Windows shell (an input the content builders take).
namespace Lantedor.Synergis.Common.Interfaces.Contents
{
    public class ShellDraggedFile
    {
        public ShellDraggedFile(string path)
        {
            Path = path;
        }

        /// <summary>The file's full path.</summary>
        public string Path { get; }
    }
}
