/*
 * Carries five strings: a system id, three hash values and a validation key; no hashing happens in
 * this class.
 */
namespace TelroTo.Business.Model.Authentication.UpdateService
{
    public class GetTokenRequest
    {
        public string SecurityCenterSystemId { get; set; }

        public string SecurityCenterSystemIdHash { get; set; }

        public string WindowsSIDHash { get; set; }

        public string MachineNameHash { get; set; }

        public string SecurityCenterValidationKey { get; set; }
    }
}
