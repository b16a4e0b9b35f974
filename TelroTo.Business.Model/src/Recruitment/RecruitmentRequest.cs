/*
 * Names the main GUS and the machine to recruit, plus the domain credentials used for it.
 */
namespace TelroTo.Business.Model.Recruitment
{
    public class RecruitmentRequest
    {
        public string MainGusAddress { get; set; }

        public string MachineAddress { get; set; }

        public DomainUserCredentials DomainUserCredentials { get; set; }
    }
}
