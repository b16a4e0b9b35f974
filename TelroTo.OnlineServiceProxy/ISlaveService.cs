using TelroTo.Business.Model.Recruitment;

namespace TelroTo.OnlineServiceProxy
{
    /// <summary>The REST API of a machine's update service, as the master calls it to recruit the machine.</summary>
    public interface ISlaveService
    {
        void GetRoot();
        void Recruit(RecruitmentRequest recruitmentRequest);
    }
}
