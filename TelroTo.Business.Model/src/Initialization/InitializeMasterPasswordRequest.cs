/*
 * Password initialization for master mode, adding Config Tool credentials to the password.
 */
namespace TelroTo.Business.Model.Initialization
{
    public class InitializeMasterPasswordRequest : InitializePasswordRequest
    {
        public string ConfigToolUsername { get; set; }
        public string ConfigToolUserPassword { get; set; }
    }
}
