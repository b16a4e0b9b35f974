/*
 * Lists the machine addresses whose certificates are being requested.
 */
using System.Collections.Generic;

namespace TelroTo.Business.Model.Recruitment
{
    public class CertificatesRequest
    {
        public IEnumerable<string> Addresses { get; set; }
    }
}
