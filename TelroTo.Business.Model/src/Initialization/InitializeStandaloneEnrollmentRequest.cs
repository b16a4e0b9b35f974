/*
 * Enrollment for standalone mode: adds domain credentials to the main GUS address.
 */
namespace TelroTo.Business.Model.Initialization
{
    public class InitializeStandaloneEnrollmentRequest : InitializeEnrollmentRequest
    {
        public string DomainUsername { get; set; }
        public string DomainUserPassword { get; set; }
    }
}
