/*
 * The outcome of a certificate lookup for one machine address. It holds either a thumbprint or an
 * error, given as an optional pair of error type and text.
 */
using System.Collections.Generic;

namespace TelroTo.Business.Model.Recruitment
{
    public class CertificateResult
    {
        public string MachineAddress { get; set; }

        public CertificateThumbprint CertificateThumbprint { get; set; }

        public KeyValuePair<CertificateResultErrorTypes, string>? Error { get; set; }
    }
}
