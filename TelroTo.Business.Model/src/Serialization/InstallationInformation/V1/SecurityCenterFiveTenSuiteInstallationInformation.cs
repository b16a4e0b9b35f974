/*
 * Subtype with an upgrade-allowed flag and the current instance name and version, both stored as
 * strings.
 */
namespace TelroTo.Business.Model.Serialization.InstallationInformation.V1
{
	public class SecurityCenterFiveTenSuiteInstallationInformation : InstallationInformation
	{
		public bool AllowSqlServerExpressUpgrade { get; set; }

		public string CurrentSqlServerExpressInstance { get; set; }

		public string CurrentSqlServerExpressVersion { get; set; }
	}
}
