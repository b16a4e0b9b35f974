/*
 * Builds a small gpack zip in a temporary folder per test and checks GpackExtractionManager and
 * FileSigningManager against it. The constructor writes two files, one of them in a subfolder, and
 * zips the source folder recursively, so the archive holds relative paths that extraction must
 * rebuild.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using ICSharpCode.SharpZipLib.Zip;
using TelroTo.Business.Helpers;
using TelroTo.Business.Signing;
using Xunit;

namespace TelroTo.Business.Tests
{
    /// <summary>Gpack extraction and the signature check it rests on.</summary>
    public class GpackTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "gpack-" + Guid.NewGuid());

        public GpackTests()
        {
            Directory.CreateDirectory(Path.Combine(_folder, "src", "sub"));
            // 1000 plus 234 one-byte characters gives the content size of 1234 checked below, a
            // sum of the uncompressed sizes.
            File.WriteAllText(Path.Combine(_folder, "src", "setup.txt"), new string('a', 1000));
            File.WriteAllText(Path.Combine(_folder, "src", "sub", "data.txt"), new string('b', 234));
            // True makes FastZip recurse into sub; null means no file filter.
            new FastZip().CreateZip(Path.Combine(_folder, "item.gpack"), Path.Combine(_folder, "src"), true, null);
        }

        public void Dispose() => Directory.Delete(_folder, true);

        [Fact]
        public void A_gpack_tells_its_content_size_and_extracts()
        {
            var manager = new GpackExtractionManager();
            var gpack = Path.Combine(_folder, "item.gpack");

            Assert.Equal(1234, manager.GetGpackContentSize(gpack));
            manager.ExtractGpack(gpack, Path.Combine(_folder, "out"));
            // The subfolder is recreated under out, and the file keeps its 234 bytes.
            Assert.Equal(234, new FileInfo(Path.Combine(_folder, "out", "sub", "data.txt")).Length);
        }

        [Fact]
        public async Task An_unsigned_gpack_fails_verification_and_only_the_fixed_certificate_signs()
        {
            var signing = new FileSigningManager();
            // A certificate of this machine's own, with its private key: not the fixed GS01 one.
            signing.RegisterCertificate(TelroTo.Common.Helpers.GusCertificateHelper.GenerateGusCertificate(addCertificateToStore: false));

            Assert.False(await signing.Verify(Path.Combine(_folder, "item.gpack")));
            // Assert.ThrowsAsync matches the exact type, so the refusal must be a plain Exception,
            // and its message names the expected thumbprint.
            var refused = await Assert.ThrowsAsync<Exception>(() => signing.SignAsync(SigningFormat.Gs01, Path.Combine(_folder, "item.gpack")));
            Assert.Contains(CertificateThumprints.Gs01Thumbprint, refused.Message);
        }
    }
}
