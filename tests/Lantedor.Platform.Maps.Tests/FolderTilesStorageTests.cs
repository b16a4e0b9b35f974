/*
 * Checks that a write stream from the folder tile storage replaces the file. Writing
 * "<Status>Done</Status>" (21 bytes) over "<Status>Processing</Status>" (27 bytes) would otherwise
 * leave "tatus>" at the end.
 */
using System;
using System.IO;
using System.Text;
using Lantedor.Platform.Maps.Storage;
using Xunit;

namespace Lantedor.Platform.Maps.Tests
{
    public class FolderTilesStorageTests
    {
        [Fact]
        public void AShorterFileWrittenOverALongerOneKeepsNoneOfItsOldBytes()
        {
            var folder = Path.Combine(Path.GetTempPath(), "maps-tiles-" + Guid.NewGuid());
            var storage = new FolderTilesStorage(folder);
            foreach (var text in new[] { "<Status>Processing</Status>", "<Status>Done</Status>" })
            {
                using (var stream = storage.GetStream(Path.Combine("map", "status.xml"), FileAccess.Write))
                {
                    var bytes = Encoding.UTF8.GetBytes(text);
                    stream.Write(bytes, 0, bytes.Length);
                }
            }

            // The file is read before the temporary folder is deleted recursively.
            var read = File.ReadAllText(Path.Combine(folder, "map", "status.xml"));
            System.IO.Directory.Delete(folder, true);

            Assert.Equal("<Status>Done</Status>", read);
        }
    }
}
