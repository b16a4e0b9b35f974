/*
 * Declares slave enrollment operations. Enrolling a request returns a state, and per-slave actions
 * take a slave id string and report success as a bool. Pinned certificates are looked up by
 * SHA-256 thumbprint.
 */
using TelroTo.Business.Model;
using System.Security.Cryptography.X509Certificates;

namespace TelroTo.Business
{
    public interface ISlaveEnrollmentBusiness
    {
        SlaveEnrollmentState Enroll(SlaveEnrollmentRequest slaveEnrollmentRequest);

        bool UpdateSlaveCertificate(string slaveId, X509Certificate2 certificate);

        bool Approve(string slaveId);

        bool Reject(string slaveId);

        bool Delete(string slaveId);

        void DeleteAll();

        PinnedCertificate GetPinnedCertificate(string thumbprintSha256);

        bool TryAutoApproveSlaves();
    }
}
