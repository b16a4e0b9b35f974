using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;

namespace TelroTo.Business.Signing
{
    public class FileSigningManager : IFileSigningManager
    {
        private readonly List<X509Certificate> _certificates = new List<X509Certificate>();

        public void RegisterCertificate(X509Certificate certificate)
        {
            if (certificate == null) { throw new ArgumentNullException(nameof(certificate)); }
            _certificates.Add(certificate);
        }

        public async Task SignAsync(SigningFormat format, string inputFilePath, string outputFilePath = null)
        {
            if (String.IsNullOrWhiteSpace(inputFilePath)) { throw new ArgumentNullException(nameof(inputFilePath)); }

            if (format == SigningFormat.Gs01)
            {
                await SignGs01Async(inputFilePath, outputFilePath);
            }
            else
            {
                throw new ArgumentOutOfRangeException(nameof(format), format, null);
            }
        }

        private async Task SignGs01Async(string inputFilePath, string outputFilePath)
        {
            var thumbprint = CertificateThumprints.Gs01Thumbprint;
            var certificate =
                _certificates.OfType<X509Certificate2>().SingleOrDefault(
                    x => (x.Thumbprint != null) && (x.Thumbprint.Equals(thumbprint, StringComparison.OrdinalIgnoreCase)));

            if (certificate == null) { throw new Exception("Certificate not found (Thumbprint=" + thumbprint + ")"); }
            if (!certificate.HasPrivateKey) { throw new Exception("Invalid certificate (Thumbprint=" + thumbprint + ")"); }

            using (var inputStream = new FileStream(inputFilePath, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
                var hashAlgorithmName = "SHA256";
                var hashAlgorithm = CryptoConfig.CreateFromName(hashAlgorithmName) as HashAlgorithm;
                byte[] hash;

                using (var memoryStream = new MemoryStream())
                {
                    string fileName;

                    if (!String.IsNullOrWhiteSpace(outputFilePath)
                        && !outputFilePath.Equals(inputFilePath, StringComparison.InvariantCultureIgnoreCase))
                    {
                        fileName = Path.GetFileName(outputFilePath)?.ToLower();
                    }
                    else
                    {
                        fileName = Path.GetFileName(inputFilePath)?.ToLower();
                    }

                    var fileNameBytes = Encoding.UTF8.GetBytes(fileName);
                    memoryStream.Write(fileNameBytes, 0, fileNameBytes.Length);
                    memoryStream.Position = 0;
                    var dataStream = new ConcatenatedStream(new Stream[] { memoryStream, inputStream });
                    hash = hashAlgorithm.ComputeHash(dataStream);
                }

                var rsa = certificate.PrivateKey as RSACryptoServiceProvider;

                if (rsa == null) { throw new Exception("Invalid certificate (Thumbprint=" + thumbprint + ")"); }

                var signatureBytes = rsa.SignHash(hash, CryptoConfig.MapNameToOID(hashAlgorithmName));

                var signature = new Signature
                {
                    Format = SigningFormat.Gs01,
                    Data = signatureBytes
                };

                if (!String.IsNullOrWhiteSpace(outputFilePath)
                    && !outputFilePath.Equals(inputFilePath,
                        StringComparison.InvariantCultureIgnoreCase))
                {
                    using (var outputStream = new FileStream(outputFilePath, FileMode.Create,
                        FileAccess.ReadWrite, FileShare.None))
                    {
                        inputStream.Seek(0, SeekOrigin.Begin);
                        await inputStream.CopyToAsync(outputStream);
                        await outputStream.WriteSignature(signature);
                        return;
                    }
                }

                inputStream.Seek(0, SeekOrigin.End);
                await inputStream.WriteSignature(signature);
            }
        }

        public async Task<Boolean> Verify(string filePath)
        {
            if (String.IsNullOrWhiteSpace(filePath)) { throw new ArgumentNullException(nameof(filePath)); }

            var signatures = new List<Signature>();

            try
            {
                using (var fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    var signatureStartPosition = -1L;

                    var signature = await fileStream.ReadSignature();
                    if (signature != null)
                    {
                        signatures.Add(signature);
                        signatureStartPosition = fileStream.Position - signature.Data.Length;
                    }

                    if (signatureStartPosition < 0) { return false; }

                    fileStream.Seek(0, SeekOrigin.Begin);

                    using (var memoryStream = new MemoryStream())
                    {
                        var fileName = Path.GetFileName(filePath)?.ToLower();
                        var fileNameBytes = Encoding.UTF8.GetBytes(fileName);
                        memoryStream.Write(fileNameBytes, 0, fileNameBytes.Length);
                        memoryStream.Position = 0;
                        var dataStream = new SubStream(fileStream, 0, signatureStartPosition);
                        var compositeStream = new ConcatenatedStream(new Stream[] { memoryStream, dataStream });
                        return signatures.Any(x => this.ValidateSignature(x.Format, compositeStream, x.Data));
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        private Boolean ValidateSignature(SigningFormat format, Stream data, byte[] signature)
        {
            if (signature == null) { throw new ArgumentNullException(nameof(signature)); }
            if (data == null) { throw new ArgumentNullException(nameof(data)); }

            if (format == SigningFormat.Gs01)
            {
                return ValidateGs01Signature(data, signature);
            }
            else
            {
                throw new ArgumentOutOfRangeException(nameof(format), format, null);
            }
        }

        private Boolean ValidateGs01Signature(Stream data, byte[] signature)
        {
            var hashAlgorithmName = "SHA256";
            var hashAlgorithm = CryptoConfig.CreateFromName(hashAlgorithmName) as HashAlgorithm;
            var hash = hashAlgorithm.ComputeHash(data);

#if DEBUG
            var thumbprint = CertificateThumprints.Gs01ThumbprintDev;;
#else
            var thumbprint = CertificateThumprints.Gs01Thumbprint;
#endif
            var certificate =
                _certificates.OfType<X509Certificate2>().SingleOrDefault(
                    x => (x.Thumbprint != null) && (x.Thumbprint.Equals(thumbprint, StringComparison.OrdinalIgnoreCase)));

            if (certificate == null) { throw new Exception("Certificate not found (Thumbprint=" + thumbprint + ")"); }
            if (certificate.PublicKey == null) { throw new Exception("Invalid certificate (Thumbprint=" + thumbprint + ")"); }

            var rsa = certificate.PublicKey.Key as RSACryptoServiceProvider;

            if (rsa == null) { throw new Exception("Invalid certificate (Thumbprint=" + thumbprint + ")"); }

            var isValid = rsa.VerifyHash(hash, CryptoConfig.MapNameToOID(hashAlgorithmName), signature);

            return isValid;
        }
    }
}
