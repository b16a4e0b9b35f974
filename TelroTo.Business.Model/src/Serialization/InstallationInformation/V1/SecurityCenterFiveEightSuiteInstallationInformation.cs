/*
 * Installation information subtype recording whether a reboot was tried after a fatal error.
 */
namespace TelroTo.Business.Model.Serialization.InstallationInformation.V1
{
	public class SecurityCenterFiveEightSuiteInstallationInformation : InstallationInformation
	{
		public bool AttemptedRebootOnFatalError { get; set; }
	}
}
