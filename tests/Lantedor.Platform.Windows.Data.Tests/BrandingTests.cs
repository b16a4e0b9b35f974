/*
 * Checks that Branding.Load returns null for a branding file it cannot verify. SaveBranding writes
 * a file with an edition and logo to a random temp path. One test loads that file unsigned. The
 * other first signs it with a freshly generated RSA key and proves that signature valid against
 * that key. A well-formed signature by a key the loader does not hold is therefore still refused.
 */
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Xml;
using Lantedor.Synergis.Windows.Data.Application;
using Xunit;

namespace Lantedor.Platform.Windows.Data.Tests
{
    public class BrandingTests
    {
        private static string SaveBranding()
        {
            Branding.UseBranding = true;
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
            Branding.Save(path, new Branding { Edition = "Pro", ProductLogo = "logo.png" });
            return path;
        }

        [Fact]
        public void UnsignedBrandingIsRefused()
        {
            var path = SaveBranding();
            try
            {
                // The edition is stored as plain XML, confirming the file was written before Load
                // is tried.
                Assert.Contains("<Edition>Pro</Edition>", File.ReadAllText(path));
                Assert.Null(Branding.Load(path));
            }
            finally { File.Delete(path); }
        }

        [Fact]
        public void BrandingSignedWithAnotherKeyIsRefused()
        {
            var path = SaveBranding();
            try
            {
                var document = new XmlDocument();
                document.Load(path);
                var key = RSA.Create();
                var signed = new SignedXml(document) { SigningKey = key };
                // An empty reference URI covers the whole document, and the enveloped transform
                // leaves the signature element out of the digest so it can be appended afterwards.
                var reference = new Reference("");
                reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
                signed.AddReference(reference);
                signed.ComputeSignature();
                // The signature element is imported into the document and added under its root
                // before saving.
                document.DocumentElement.AppendChild(document.ImportNode(signed.GetXml(), true));
                document.Save(path);

                // Reloading from disk and checking with the same key shows the saved signature is
                // valid, so the refusal below comes from the key rather than from a broken
                // signature.
                var check = new XmlDocument();
                check.Load(path);
                var own = new SignedXml(check);
                own.LoadXml((XmlElement)check.GetElementsByTagName("Signature")[0]);
                Assert.True(own.CheckSignature(key));

                // Load still returns null for the correctly signed file.
                Assert.Null(Branding.Load(path));
            }
            finally { File.Delete(path); }
        }
    }
}
