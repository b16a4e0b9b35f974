using TelroTo.Business.Model;

namespace TelroTo.Business.Managers
{
    /// <summary>Enrolment requests of slaves waiting for approval, by GUS id (SlaveEnrollmentRequestList.xml).</summary>
    public interface ISlaveEnrollmentRequestManager : IEntityManager<string, SlaveEnrollmentRequest>
    {
    }
}
