/*
 * Subtype with the same reboot-attempt flag as
 * SecurityCenterFiveEightSuiteInstallationInformation.
 */
namespace TelroTo.Business.Model.Serialization.InstallationInformation.V1
{
	public class SecurityCenterFiveSixSuiteInstallationInformation : InstallationInformation
	{
		public bool AttemptedRebootOnFatalError { get; set; }
	}
}
