/*
 * Holds two certificate thumbprints as hex text that signing certificates are matched against.
 */
namespace TelroTo.Business.Signing
{
    public class CertificateThumprints
    {
        public const string Gs01Thumbprint = "06c5ea2beca32bfbdf4a600cda59dc49b92782ed";
        public const string Gs01ThumbprintDev = "f0ac4a9a6decf1c9d08e6353c2ebe4278250eeb5";
    }
}
