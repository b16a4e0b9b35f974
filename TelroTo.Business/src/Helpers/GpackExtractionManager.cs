using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;

namespace TelroTo.Business.Helpers
{
    /// <summary>Extracts a gpack (a zip archive) and tells how much room its content needs.</summary>
    public class GpackExtractionManager : IGpackExtractionManager
    {
        public void ExtractGpack(string packageLocation, string extractLocation)
        {
            Directory.CreateDirectory(extractLocation);
            new FastZip().ExtractZip(packageLocation, extractLocation, null);
        }

        /// <summary>The sum of the uncompressed sizes of the gpack's files.</summary>
        public long GetGpackContentSize(string gpackPath)
        {
            using (var zipFile = new ZipFile(gpackPath))
            {
                return zipFile.Cast<ZipEntry>().Where(e => e.IsFile).Sum(e => e.Size);
            }
        }
    }
}
