// Stand-in for the host media stack's file written by an export (Lantedor.Media.Export.ExportFileInfo).
using System.IO;

namespace Lantedor.Media.Export
{
    public class ExportFileInfo
    {
        public ExportFileInfo(string filePath)
        {
            FilePath = filePath;
        }

        public string FilePath { get; }

        public string FileName => Path.GetFileName(FilePath);
    }
}
