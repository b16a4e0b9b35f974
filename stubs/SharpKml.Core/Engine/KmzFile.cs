// Stand-in for SharpKml.Engine.KmzFile (SharpKml.Core package, not served): a zip holding doc.kml and its images.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace SharpKml.Engine
{
    public sealed class KmzFile
    {
        private readonly Dictionary<string, byte[]> m_files = new Dictionary<string, byte[]>();

        private KmzFile()
        {
        }

        public IEnumerable<string> Files => m_files.Keys;

        public static KmzFile Open(Stream stream)
        {
            var kmz = new KmzFile();
            using (var archive = new ZipArchive(stream, ZipArchiveMode.Read, true))
            {
                foreach (var entry in archive.Entries.Where(e => !string.IsNullOrEmpty(e.Name)))
                {
                    using (var entryStream = entry.Open())
                    using (var buffer = new MemoryStream())
                    {
                        entryStream.CopyTo(buffer);
                        kmz.m_files[entry.FullName] = buffer.ToArray();
                    }
                }
            }

            return kmz;
        }

        public static KmzFile Create(KmlFile kml)
        {
            var kmz = new KmzFile();
            using (var buffer = new MemoryStream())
            {
                kml.Save(buffer);
                kmz.m_files["doc.kml"] = buffer.ToArray();
            }

            return kmz;
        }

        public byte[] ReadFile(string path) => m_files.TryGetValue(path, out var data) ? data : null;

        public void Save(Stream stream)
        {
            using (var archive = new ZipArchive(stream, ZipArchiveMode.Create, true))
            {
                foreach (var file in m_files)
                {
                    using (var entryStream = archive.CreateEntry(file.Key).Open())
                    {
                        entryStream.Write(file.Value, 0, file.Value.Length);
                    }
                }
            }
        }
    }
}
