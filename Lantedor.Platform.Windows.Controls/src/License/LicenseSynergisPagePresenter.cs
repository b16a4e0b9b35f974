/*
 * Builds the Synergis license page the same way the Security Center presenter does. The
 * constructor sets the icon, localized name and Synergis license category. SetLicenseOptions maps
 * an ITLicenseInfo into rows, each made of a LicenseItem key, a localized label, a value and an
 * icon. The rows go into a local LicenseOptionList and are then copied into the base presenter's
 * LicenseList, sorted by label.
 */
#region Using

using System.Linq;
using System.Reflection;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Common.Interfaces.License;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common;

#endregion

namespace Lantedor.Platform.Windows.Controls.License
{
	using Images = Lantedor.Sentinel.Common.Enumerations.Images;
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	public class LicenseSynergisPagePresenter : OptionsLicensePagePresenter
	{
		#region Constructor

		/// <summary>
		/// CustomLicenseCategory selects the Synergis license category GUID. Icon and Name come
		/// from the shared image provider and the localized string table.
		/// </summary>
		public LicenseSynergisPagePresenter()
		{
			Icon = ImageProvider.GetImageSource(Images.BrandImage.Synergis);
			Name = TLanguage.GetString(Language.SynergisLicenser);
			CustomLicenseCategory = Guids.LicenseCategory_Synergis;
		}

		#endregion


		#region Methods

		// Properties mapping
		protected override void SetLicenseOptions(ITLicenseInfo licenseInfo)
		{
			// Rows are gathered here first so the whole set can be sorted by label before
			// LicenseList receives any of them.
			var licenseOptionList = new LicenseOptionList();

			// Properties are displayed in alphabetical order

			
			licenseOptionList.AddLicenseInfo(Platform.Interfaces.License.LicenseItem.Cardholder, TLanguage.GetString(Language.MultipleCardholderFiles), licenseInfo.iNumOfCardholders > 0, ImageProvider.GetImageSource(Images.SmallImage.CardholderFile));
			licenseOptionList.AddLicenseInfo(Platform.Interfaces.License.LicenseItem.CSVImport, TLanguage.GetString(Language.CsvImport), licenseInfo.fCSVImport, ImageProvider.GetImageSource(Images.SmallImage.Extract));
			licenseOptionList.AddLicenseInfo(Platform.Interfaces.License.LicenseItem.Antipassback, TLanguage.GetString(Language.AntipassbackEvaluation), licenseInfo.fAntipassback, ImageProvider.GetImageSource(Images.SmallImage.ActionsAntipassback));
			// Max occupancy and people counting reuse the antipassback icon, and smart card
			// encoding below reuses the badge icon. Rows are identified by key and label only.
			licenseOptionList.AddLicenseInfo(Platform.Interfaces.License.LicenseItem.MaxOccupancy, TLanguage.GetString(Language.MaximumOccupancyEvaluation), licenseInfo.fMaxOccupancy, ImageProvider.GetImageSource(Images.SmallImage.ActionsAntipassback));
			licenseOptionList.AddLicenseInfo(Platform.Interfaces.License.LicenseItem.SynergisIX, TLanguage.GetString(Language.Synergis_IX_Card_Reader_Module), licenseInfo.fSynergisIX, ImageProvider.GetImageSource(Images.SmallImage.SynergisIX));
			licenseOptionList.AddLicenseInfo(Platform.Interfaces.License.LicenseItem.PeopleCount, TLanguage.GetString(Language.PeopleCounting), licenseInfo.fPeopleCounting, ImageProvider.GetImageSource(Images.SmallImage.ActionsAntipassback));
			licenseOptionList.AddLicenseInfo(Platform.Interfaces.License.LicenseItem.Badge, TLanguage.GetString(Language.Badging), licenseInfo.fBadge, ImageProvider.GetImageSource(Images.SmallImage.Badge));
			licenseOptionList.AddLicenseInfo(Platform.Interfaces.License.LicenseItem.USBReader, TLanguage.GetString(Language.UsbCardReader), licenseInfo.fUSBReader, ImageProvider.GetImageSource(Images.SmallImage.UsbReader));
			licenseOptionList.AddLicenseInfo(Platform.Interfaces.License.LicenseItem.SmartCardEncoding, TLanguage.GetString(Language.SmartCardEncoding), licenseInfo.SmartCardEncoding, ImageProvider.GetImageSource(Images.SmallImage.Badge));
			licenseOptionList.AddLicenseInfo(Platform.Interfaces.License.LicenseItem.Visitors, TLanguage.GetString(Language.Visitor), licenseInfo.fVisitors, ImageProvider.GetImageSource(Images.SmallImage.Visitor));
			

			// The Cardholder key is used a second time here. The multiple-cardholder-files row
			// above reduces iNumOfCardholders to a flag with iNumOfCardholders > 0, while this row
			// shows the count itself. A license with 500 cardholders therefore gives one row
			// showing true and one showing 500, each under its own label.
			licenseOptionList.AddLicenseInfo(Platform.Interfaces.License.LicenseItem.Cardholder, TLanguage.GetString(Language.Cardholder), licenseInfo.iNumOfCardholders, ImageProvider.GetImageSource(Images.SmallImage.Cardholder));
			licenseOptionList.AddLicenseInfo(Platform.Interfaces.License.LicenseItem.Reader, TLanguage.GetString(Language.Reader), licenseInfo.iNumOfReaders, ImageProvider.GetImageSource(Images.SmallImage.Reader));
			// The label is built from the TotalNumbersOf format string, with the controller name
			// inserted as its argument. That name comes from TTrademark, unlike the two rows
			// below, which insert TLanguage strings.
			licenseOptionList.AddLicenseInfo(Platform.Interfaces.License.LicenseItem.AccessManager, string.Format(TLanguage.GetString(Language.TotalNumbersOf), TTrademark.GetString(Trademark.Controller)), licenseInfo.iNumOfController, ImageProvider.GetImageSource(Images.SmallImage.IsacControllerSmall));
			// The inserted text is the localized cardholders-option string, while the key and
			// value belong to the mobile credential manager.
			licenseOptionList.AddLicenseInfo(Platform.Interfaces.License.LicenseItem.MobileCredentialManager, string.Format(TLanguage.GetString(Language.TotalNumbersOf), TLanguage.GetString(Language.NumCardholdersOption)), licenseInfo.iNumOfMobileCredManager, ImageProvider.GetImageSource(Images.SmallImage.CardholdersOptions));
			licenseOptionList.AddLicenseInfo(Platform.Interfaces.License.LicenseItem.EntitySynchronizers, string.Format(TLanguage.GetString(Language.TotalNumbersOf), TLanguage.GetString(Language.EntitySynchronizers)), licenseInfo.EntitySyncronizers, ImageProvider.GetImageSource(Images.SmallImage.EntitySynchronizers));
			licenseOptionList.AddLicenseInfo(Platform.Interfaces.License.LicenseItem.DesfireConfiguration, TLanguage.GetString(Language.DesfireConfiguration), licenseInfo.DesfireConfiguration, ImageProvider.GetImageSource(Images.SmallImage.CardholdersOptions));

			// Alphabetical ordering
			foreach (var item in licenseOptionList.OrderBy(i => i.Name))
			{
				// Rows are sorted by localized label, so the display order follows the language
				// rather than the order of the calls above. Equal labels keep their call order
				// because OrderBy is stable.
				LicenseList.Add(item);
			}
		}

		#endregion
	}
}
