namespace TelroTo.Business.Signing
{
    using TelroTo.Common;
    using System.Security.Cryptography.X509Certificates;
    using System.Threading.Tasks;

    /// <summary>
    /// The supported certificate formats
    /// </summary>
    public enum SigningFormat
    {
        /// <summary>
        /// No signed file
        /// </summary>
        None = 0,

        /// <summary>
        /// GS01 file format
        /// </summary>
        [SerializedValue("GS01")]
        Gs01 = 1,
        Unknown = 2
    }

    /// <summary>
    /// Defines a manager for signing and validation of GUS files
    /// </summary>
    public interface IFileSigningManager
    {
        /// <summary>
        /// Registers a certificate to use as validation
        /// </summary>
        /// <param name="certificate">The signing certificate chain containing the public key.</param>
        void RegisterCertificate(X509Certificate certificate);

        /// <summary>
        /// Signs the file
        /// </summary>
        /// <param name="format">The requested signing format.</param>
        /// <param name="inputFilePath">The file to sign.</param>
        /// <param name="outputFilePath">The output file path.</param>
        /// <returns>An awaitable task</returns>
        Task SignAsync(SigningFormat format, string inputFilePath, string outputFilePath = null);

        /// <summary>
        /// Verifies the signature of the file
        /// </summary>
        /// <param name="filePath">The file to verify the signature on</param>
        /// <returns>An awaitable Task to assert if the signature could be verified.</returns>
        Task<bool> Verify(string filePath);
    }
}
