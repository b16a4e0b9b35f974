/*
 * Checks that UpdatesManager accepts as an installer package only a file with a fixed byte prefix,
 * and that Install refuses a file that fails that check.
 */
using System.IO;
using Lantedor.Platform.Windows.Data.Updates;
using Xunit;

namespace Lantedor.Platform.Windows.Data.Tests
{
    public class UpdatesManagerTests
    {
        [Fact]
        public void OnlyAFileWithTheInstallerSignatureIsAValidPackage()
        {
            var package = Path.GetTempFileName();
            var text = Path.GetTempFileName();
            File.WriteAllBytes(package, new byte[] { 0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1, 0x00 });
            File.WriteAllText(text, "<html>not found</html>");
            try
            {
                Assert.True(UpdatesManager.IsValidMsiFile(package));
                Assert.False(UpdatesManager.IsValidMsiFile(text));
                Assert.False(UpdatesManager.Install(text, new System.Version(1, 0), null, null, true, true));
            }
            finally
            {
                // The temporary files are removed even when an assertion fails.
                File.Delete(package);
                File.Delete(text);
            }
        }
    }
}
