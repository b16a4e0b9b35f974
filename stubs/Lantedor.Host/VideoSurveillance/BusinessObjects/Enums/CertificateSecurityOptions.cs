// Stand-in for the host platform's certificate errors a unit connection may ignore (Lantedor.VideoSurveillance.BusinessObjects.Enums.CertificateSecurityOptions).
using System;

namespace Lantedor.VideoSurveillance.BusinessObjects.Enums
{
    [Flags]
    public enum CertificateSecurityOptions
    {
        None = 0,
        IgnoreUnknownCertificateAuthority = 1,
        IgnoreInvalidDate = 2,
        IgnoreInvalidCommonName = 4,
        IgnoreWrongKeyUsage = 8,
        IgnoreWeakSignature = 16
    }
}
