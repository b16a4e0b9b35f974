// Stand-in for MiscUtil.IO's reverse line reader (MiscUtil is not served here): enumerates the lines
// of a text file from the last to the first.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace MiscUtil.IO
{
    public sealed class ReverseFileReaderEnumerable : IEnumerable<string>
    {
        private readonly string _path;

        public ReverseFileReaderEnumerable(string path)
        {
            _path = path;
        }

        public IEnumerator<string> GetEnumerator()
        {
            string[] lines;
            using (var stream = new FileStream(_path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var reader = new StreamReader(stream, Encoding.UTF8))
            {
                var list = new List<string>();
                string line;
                while ((line = reader.ReadLine()) != null)
                    list.Add(line);
                lines = list.ToArray();
            }
            for (var i = lines.Length - 1; i >= 0; i--)
                yield return lines[i];
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
