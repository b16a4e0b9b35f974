namespace Lantedor.Sentinel.DeviceExtension.SMC.Documents.Security
{
    /// <summary>
    /// A certificate of the unit's store, named by its thumbprint, that an account may log on with.
    /// </summary>
    public sealed class CertificateId
    {
        public CertificateId(string thumbprint)
        {
            Thumbprint = thumbprint;
        }

        public string Thumbprint { get; }
    }
}
