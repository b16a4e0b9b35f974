// Stand-in for the host platform's atomic file writes (Lantedor.IO.AtomicFile): text is written to a temporary file, then moved over the target.
using System.IO;

namespace Lantedor.IO
{
    public static class AtomicFile
    {
        public static bool Exists(string path)
        {
            return File.Exists(path);
        }

        public static string ReadAllText(string path)
        {
            return File.ReadAllText(path);
        }

        /// <summary>Writes the text so that readers see either the old or the whole new content.</summary>
        public static void WriteAllText(string path, string contents)
        {
            string temp = path + ".tmp";
            File.WriteAllText(temp, contents);
            if (File.Exists(path))
            {
                File.Replace(temp, path, null);
            }
            else
            {
                File.Move(temp, path);
            }
        }
    }
}
