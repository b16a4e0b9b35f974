/*
 * Gpack item holding settings for a generic installer: a display-name pattern, setup path, silent
 * arguments, folder name and timeout. The XElement constructor lets the base parse the shared
 * fields first, then reads each extra child element in turn; unlike the base, a missing string
 * element here yields null rather than an empty string.
 */
using System.Linq;
using System.Xml.Linq;

namespace TelroTo.Business.Model.Serialization.InstallationRequests.V1
{
	public class GenericItem : GpackItem
	{
		public string InstallerDisplayNameRegEx { get; set; }

		public string SetupRelativeFilePath { get; set; }

		public string SilentInstallArguments { get; set; }

		public string InstallationFolderName { get; set; }

		public int? InstallationTimeout { get; set; }

		public GenericItem()
		{
		}

		public GenericItem(XElement xElement)
			: base(xElement)
		{
			SetInstallerDisplayNameRegEx();
			SetSetupRelativeFilePath();
			SetSilentInstallArguments();
			SetInstallationFolderName();
			SetInstallationTimeout();
		}

		private void SetInstallerDisplayNameRegEx()
		{
			try
			{
				// FirstOrDefault returns null when no such child exists; the resulting exception
				// lands in the catch, which leaves the property null.
				string installerDisplayNameRegEx = _xElement.Elements("InstallerDisplayNameRegEx").FirstOrDefault().Value;
				InstallerDisplayNameRegEx = installerDisplayNameRegEx;
			}
			catch
			{
				InstallerDisplayNameRegEx = null;
			}
		}

		private void SetSetupRelativeFilePath()
		{
			try
			{
				string setupFileName = _xElement.Elements("SetupRelativeFilePath").FirstOrDefault().Value;
				SetupRelativeFilePath = setupFileName;
			}
			catch
			{
				SetupRelativeFilePath = null;
			}
		}

		private void SetSilentInstallArguments()
		{
			try
			{
				string silentInstallArguments = _xElement.Elements("SilentInstallArguments").FirstOrDefault().Value;
				SilentInstallArguments = silentInstallArguments;
			}
			catch
			{
				SilentInstallArguments = null;
			}
		}

		private void SetInstallationFolderName()
		{
			try
			{
				string installationFolderName = _xElement.Elements("InstallationFolderName").FirstOrDefault().Value;
				InstallationFolderName = installationFolderName;
			}
			catch
			{
				InstallationFolderName = null;
			}
		}

		private void SetInstallationTimeout()
		{
			try
			{
				// A missing element becomes null through the null-conditional access, which
				// int.TryParse rejects; for example "120" gives 120, while "abc" or an absent
				// element gives null.
				string installationTimeout = _xElement.Elements("InstallationTimeout")?.FirstOrDefault()?.Value;
				InstallationTimeout = int.TryParse(installationTimeout, out int intParsed) ? intParsed : (int?)null;
			}
			catch
			{
				InstallationTimeout = null;
			}
		}
	}
}
