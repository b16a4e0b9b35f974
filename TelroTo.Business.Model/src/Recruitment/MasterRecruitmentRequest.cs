/*
 * Wraps a recruitment request together with the X509 certificate that the master side supplies.
 */
using System.Security.Cryptography.X509Certificates;

namespace TelroTo.Business.Model.Recruitment
{
    public class MasterRecruitmentRequest
    {
        public RecruitmentRequest RecruitmentRequest { get; set; }

        public X509Certificate2 Certificate { get; set; }
    }
}
