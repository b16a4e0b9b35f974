/*
 * Subtype holding CompPackBeforeInstallVersions, a list of version strings with no default, so it
 * starts null.
 */
using System.Collections.Generic;

namespace TelroTo.Business.Model.Serialization.InstallationInformation.V1
{
	public class SecurityCenterSuiteInstallationInformation : InstallationInformation
	{
		public List<string> CompPackBeforeInstallVersions { get; set; }
	}
}
