/*
 * Gpack item adding installer arguments, read from XML after the base constructor has parsed the
 * shared fields.
 */
using System.Linq;
using System.Xml.Linq;

namespace TelroTo.Business.Model.Serialization.InstallationRequests.V1
{
	public class ApplicationProductItem : GpackItem
	{
		public string InstallerArguments { get; set; }

		public ApplicationProductItem()
		{
		}

		public ApplicationProductItem(XElement xElement) : base(xElement)
		{
			SetInstallerArguments();
		}

		private void SetInstallerArguments()
		{
			try
			{
				// A missing element makes FirstOrDefault return null, so .Value throws and the
				// catch stores an empty string.
				string installerArguments = _xElement.Elements("InstallerArguments").FirstOrDefault().Value;
				InstallerArguments = installerArguments;
			}
			catch
			{
				InstallerArguments = "";
			}
		}
	}
}
