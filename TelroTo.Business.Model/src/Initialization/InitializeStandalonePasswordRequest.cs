/*
 * Password initialization for standalone mode, adding domain credentials to the password.
 */
namespace TelroTo.Business.Model.Initialization
{
    public class InitializeStandalonePasswordRequest : InitializePasswordRequest
    {
        public string DomainUsername { get; set; }
        public string DomainUserPassword { get; set; }
    }
}
