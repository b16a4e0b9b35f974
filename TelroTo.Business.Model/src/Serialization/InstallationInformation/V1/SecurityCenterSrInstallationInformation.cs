/*
 * Subtype flagging whether the installation is the main server and whether its license is valid.
 */
namespace TelroTo.Business.Model.Serialization.InstallationInformation.V1
{
	public class SecurityCenterSrInstallationInformation : InstallationInformation
	{
		public bool IsMainServer { get; set; }

		public bool IsLicenseValid { get; set; }
	}
}
