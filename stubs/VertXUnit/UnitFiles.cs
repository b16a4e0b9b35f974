// The unit's files as the secure driver moves them through the host-command channel, in base64 pieces:
// 30 "path;offset;data;" writes a piece (offset 0 starts the file again), 33 "path;offset;" reads the piece there (an
// empty piece past the end), 29 "path;" deletes. The answer's first field is 0 on success, -1 otherwise.
using System;
using System.IO;

namespace VertXUnit
{
    internal static class UnitFiles
    {
        private const int Piece = 3000;

        public static string Answer(Unit unit, int code, string[] fields)
        {
            try
            {
                var path = unit.LocalPath(fields[0]);
                switch (code)
                {
                    case 30:
                        Directory.CreateDirectory(Path.GetDirectoryName(path));
                        using (var file = new FileStream(path, long.Parse(fields[1]) == 0 ? FileMode.Create : FileMode.Open, FileAccess.Write))
                        {
                            var data = Convert.FromBase64String(fields[2]);
                            file.Position = long.Parse(fields[1]);
                            file.Write(data, 0, data.Length);
                        }
                        unit.Trace("File written: " + fields[0]);
                        return "0;";
                    case 33:
                        using (var file = File.OpenRead(path))
                        {
                            file.Position = Math.Min(long.Parse(fields[1]), file.Length);
                            var data = new byte[Piece];
                            return "0;" + Convert.ToBase64String(data, 0, file.Read(data, 0, data.Length)) + ";";
                        }
                    default:
                        File.Delete(path);
                        return "0;";
                }
            }
            catch (Exception e) when (e is IOException || e is FormatException || e is IndexOutOfRangeException || e is UnauthorizedAccessException)
            {
                return "-1;";
            }
        }
    }
}
