/*
 * Enrollment for master mode: adds Config Tool credentials to the main GUS address.
 */
namespace TelroTo.Business.Model.Initialization
{
    public class InitializeMasterEnrollmentRequest : InitializeEnrollmentRequest
    {
        public string ConfigToolUsername { get; set; }
        public string ConfigToolUserPassword { get; set; }
    }
}
