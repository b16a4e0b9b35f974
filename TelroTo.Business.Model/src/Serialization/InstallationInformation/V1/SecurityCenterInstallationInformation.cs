/*
 * Subtype with two running-state flags, one per application named in each property.
 */
namespace TelroTo.Business.Model.Serialization.InstallationInformation.V1
{
	public class SecurityCenterInstallationInformation : InstallationInformation
	{
		public bool IsSecurityDeskRunning { get; set; }

		public bool IsConfigToolRunning { get; set; }
	}
}
