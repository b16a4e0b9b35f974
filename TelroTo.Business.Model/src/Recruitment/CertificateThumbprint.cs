/*
 * Holds a certificate thumbprint in both SHA1 and SHA256 forms, as strings.
 */
namespace TelroTo.Business.Model.Recruitment
{
    public class CertificateThumbprint
    {
        public string SHA1 { get; set; }
        public string SHA256 { get; set; }
    }
}
