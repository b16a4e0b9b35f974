/*
 * Abstract base for V1 installation information; each derived type is listed in XmlInclude so the
 * XML serializer can write and read it through a base reference, and a new subtype needs an entry
 * there too.
 */
using System.Xml.Serialization;

namespace TelroTo.Business.Model.Serialization.InstallationInformation.V1
{
	[XmlInclude(typeof(SecurityCenterInstallationInformation))]
	[XmlInclude(typeof(SecurityCenterSrInstallationInformation))]
	[XmlInclude(typeof(SecurityCenterSuiteInstallationInformation))]
	[XmlInclude(typeof(SecurityCenterFiveSixSuiteInstallationInformation))]
	[XmlInclude(typeof(SecurityCenterFiveEightSuiteInstallationInformation))]
	[XmlInclude(typeof(SecurityCenterFiveTenSuiteInstallationInformation))]
	public abstract class InstallationInformation
	{
	}
}
