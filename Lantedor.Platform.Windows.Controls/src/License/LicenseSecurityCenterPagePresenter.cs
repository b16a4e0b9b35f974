/*
 * Builds the Security Center license page. The constructor sets the page's icon, localized name
 * and license category. The SetLicenseOptions override turns an ITLicenseInfo into rows for the
 * base presenter's LicenseList. Each row pairs a LicenseItem key with a localized label, a value
 * read from the license info and a small icon. Rows are first collected in a local
 * LicenseOptionList and then copied into LicenseList sorted by their localized label, so the order
 * of the Add calls below has no effect on the displayed order.
 */
#region Using

using System.Linq;
using System.Reflection;
using Lantedor.Platform.Interfaces.License;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Common.Interfaces.License;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common;

#endregion

namespace Lantedor.Platform.Windows.Controls.License
{
	using Images = Lantedor.Sentinel.Common.Enumerations.Images;
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	public class LicenseSecurityCenterPagePresenter : OptionsLicensePagePresenter
	{
		#region Constructor

		/// <summary>
		/// Sets the three properties that identify this page. CustomLicenseCategory ties it to the
		/// Security Center license category GUID, while Icon and Name come from the shared image
		/// provider and the localized string table.
		/// </summary>
		public LicenseSecurityCenterPagePresenter()
		{
			Icon = ImageProvider.GetImageSource(Images.BrandImage.SecurityCenter);
			Name = TLanguage.GetString(Language.SecurityCenterLicenser);
			CustomLicenseCategory = Guids.LicenseCategory_SecurityCenter;
		}

		#endregion

		#region Methods

		/// <summary>
		/// The method only reads licenseInfo and never checks it for null. A null argument, or a
		/// null ActualLicenseObject, throws a NullReferenceException on the first property access
		/// that reaches it.
		/// </summary>
		protected override void SetLicenseOptions(ITLicenseInfo licenseInfo)
        {
            // A separate list is filled first so the whole set can be sorted once before any entry
            // reaches LicenseList.
            var licenseOptionList = new LicenseOptionList();

            // Properties are displayed in alphabetical order

            licenseOptionList.AddLicenseInfo(Platform.Interfaces.License.LicenseItem.Macro, TLanguage.GetString(Language.Macro), licenseInfo.fMacro, ImageProvider.GetImageSource(Images.SmallImage.Lightning));
            // Each value is handed to AddLicenseInfo exactly as licenseInfo provides it. The only
            // conversion in this method is on the reverse tunnel server row below.
            licenseOptionList.AddLicenseInfo(Platform.Interfaces.License.LicenseItem.ThreatLevel, TLanguage.GetString(Language.ThreatLevel), licenseInfo.ThreatLevel, ImageProvider.GetImageSource(Images.SmallImage.StateError));
            licenseOptionList.AddLicenseInfo(Platform.Interfaces.License.LicenseItem.RemoteSecurityDesk, TLanguage.GetString(Language.RemoteSecurityDesk), licenseInfo.RemoteSecurityDesk, ImageProvider.GetImageSource(Images.SmallImage.SecurityDesk));
            licenseOptionList.AddLicenseInfo(Platform.Interfaces.License.LicenseItem.SecurityCenterCompact, TLanguage.GetString(Language.SecurityCenterCompactOption), licenseInfo.SecurityCenterCompact, ImageProvider.GetImageSource(Images.SmallImage.AppVersion));
            licenseOptionList.AddLicenseInfo(Platform.Interfaces.License.LicenseItem.IntrusionDetection, TLanguage.GetString(Language.IntrusionDetection), licenseInfo.IntrusionDetectionEnabled, ImageProvider.GetImageSource(Images.SmallImage.AxIntrusion));
            licenseOptionList.AddLicenseInfo(Platform.Interfaces.License.LicenseItem.Email, TLanguage.GetString(Language.Email), licenseInfo.fEmail, ImageProvider.GetImageSource(Images.SmallImage.Email));
            // The three SDK rows share the WebClient icon. Rows are told apart by their
            // LicenseItem key and label, not by their icon.
            licenseOptionList.AddLicenseInfo(Platform.Interfaces.License.LicenseItem.WebSdk, TLanguage.GetString(Language.WebSdk), licenseInfo.WebSDK, ImageProvider.GetImageSource(Images.SmallImage.WebClient));
            licenseOptionList.AddLicenseInfo(Platform.Interfaces.License.LicenseItem.MediaSdk, TLanguage.GetString(Language.MediaSdkLicense), licenseInfo.MediaSdk, ImageProvider.GetImageSource(Images.SmallImage.WebClient));
            licenseOptionList.AddLicenseInfo(Platform.Interfaces.License.LicenseItem.PluginSdk, TLanguage.GetString(Language.PluginSdkLicense), licenseInfo.PluginSdk, ImageProvider.GetImageSource(Images.SmallImage.WebClient));
            licenseOptionList.AddLicenseInfo(Platform.Interfaces.License.LicenseItem.AssetManagement, TLanguage.GetString(Language.AssetManagement), licenseInfo.AssetManagement, ImageProvider.GetImageSource(Images.SmallImage.AssetTrackingReader));
            licenseOptionList.AddLicenseInfo(Platform.Interfaces.License.LicenseItem.Charts, TLanguage.GetString(Language.ChartsOption), licenseInfo.Charts, ImageProvider.GetImageSource(Images.SmallImage.StatisticsReports));
            licenseOptionList.AddLicenseInfo(Platform.Interfaces.License.LicenseItem.CustomField, TLanguage.GetString(Language.CustomField), licenseInfo.iCustomField, ImageProvider.GetImageSource(Images.SmallImage.CustomField));
            licenseOptionList.AddLicenseInfo(Platform.Interfaces.License.LicenseItem.Federation, TLanguage.GetString(Language.Federation), licenseInfo.iNumOfFederation, ImageProvider.GetImageSource(Images.SmallImage.Federation));
            // The ADFS, SAML 2 and OpenID role counts are three separate rows with their own keys.
            // They share the SecurityGroup icon.
            licenseOptionList.AddLicenseInfo(Platform.Interfaces.License.LicenseItem.NumberOfAdfsRoles, TLanguage.GetString(Language.AdfsRoles), licenseInfo.AdfsRolesCount, ImageProvider.GetImageSource(Images.SmallImage.SecurityGroup));
            licenseOptionList.AddLicenseInfo(Platform.Interfaces.License.LicenseItem.NumberOfSaml2Roles, TLanguage.GetString(Language.Saml2Roles), licenseInfo.Saml2RolesCount, ImageProvider.GetImageSource(Images.SmallImage.SecurityGroup));
            licenseOptionList.AddLicenseInfo(Platform.Interfaces.License.LicenseItem.NumberOfOpenIdRoles, TLanguage.GetString(Language.OpenIdRoles), licenseInfo.OpenIdRolesCount, ImageProvider.GetImageSource(Images.SmallImage.SecurityGroup));
            licenseOptionList.AddLicenseInfo(Platform.Interfaces.License.LicenseItem.ActiveDirectories, TLanguage.GetString(Language.ActiveDirectory), licenseInfo.iNumOfActiveDirectories, ImageProvider.GetImageSource(Images.SmallImage.ActiveDirectory));
            licenseOptionList.AddLicenseInfo(Platform.Interfaces.License.LicenseItem.FailoverDirectories, TLanguage.GetString(Language.FailoverDirectoryOption), licenseInfo.FailoverDirectories, ImageProvider.GetImageSource(Images.SmallImage.AdServer));

            // This row is distinct from the IntrusionDetection row above. It has its own key and
            // shows the number of intrusion units rather than the detection setting.
            licenseOptionList.AddLicenseInfo(Platform.Interfaces.License.LicenseItem.IntrusionUnits, TLanguage.GetString(Language.Intrusion), licenseInfo.iNumOfIntrusionUnits, ImageProvider.GetImageSource(Images.SmallImage.Intrusion));
            licenseOptionList.AddLicenseInfo(Platform.Interfaces.License.LicenseItem.Input, TLanguage.GetString(Language.Input), licenseInfo.iNumOfInputs, ImageProvider.GetImageSource(Images.SmallImage.Input));
            licenseOptionList.AddLicenseInfo(Platform.Interfaces.License.LicenseItem.Output, TLanguage.GetString(Language.Output), licenseInfo.iNumOfOutputs, ImageProvider.GetImageSource(Images.SmallImage.Output));
            licenseOptionList.AddLicenseInfo(Platform.Interfaces.License.LicenseItem.CashRegisters, TLanguage.GetString(Language.CashRegisters), licenseInfo.iNumOfCashRegisters, ImageProvider.GetImageSource(Images.SmallImage.CashRegister));
            // No licenseInfo property is used for this item. The count is read directly from
            // ActualLicenseObject with the same LicenseItem key that identifies the row.
            licenseOptionList.AddLicenseInfo(Platform.Interfaces.License.LicenseItem.ReverseTunnelClient, TLanguage.GetString(Language.ReverseTunnelClient), licenseInfo.ActualLicenseObject.GetCount(Platform.Interfaces.License.LicenseItem.ReverseTunnelClient), ImageProvider.GetImageSource(Images.SmallImage.NetworkAddress));
            licenseOptionList.AddLicenseInfo(Platform.Interfaces.License.LicenseItem.MobileServers, TLanguage.GetString(Language.MobileServer), licenseInfo.NumberOfMobileServers, ImageProvider.GetImageSource(Images.SmallImage.MobileClient));
            // The server row shows only whether the item is present. The count from
            // ActualLicenseObject is turned into a bool, so a count of 2 shows as true and 0 as
            // false. The client row above, by contrast, shows the number itself.
            licenseOptionList.AddLicenseInfo(Platform.Interfaces.License.LicenseItem.ReverseTunnelServer, TLanguage.GetString(Language.ReverseTunnelServer), licenseInfo.ActualLicenseObject.GetCount(Platform.Interfaces.License.LicenseItem.ReverseTunnelServer) > 0, ImageProvider.GetImageSource(Images.SmallImage.NetworkAddress));

            licenseOptionList.AddLicenseInfo(Platform.Interfaces.License.LicenseItem.Dashboards, TLanguage.GetString(Language.Dashboards), licenseInfo.Dashboards, ImageProvider.GetImageSource(Images.SmallImage.AutomationRule));
            licenseOptionList.AddLicenseInfo(Platform.Interfaces.License.LicenseItem.BasicAutomation, TLanguage.GetString(Language.BasicAutomation), licenseInfo.BasicAutomation, ImageProvider.GetImageSource(Images.SmallImage.MacroRule));
            licenseOptionList.AddLicenseInfo(Platform.Interfaces.License.LicenseItem.AdvancedAutomation, TLanguage.GetString(Language.AdvancedAutomation), licenseInfo.AdvancedAutomation, ImageProvider.GetImageSource(Images.SmallImage.MacroRule));
            licenseOptionList.AddLicenseInfo(Platform.Interfaces.License.LicenseItem.Ingestion, TLanguage.GetString(Language.Ingestion), licenseInfo.Ingestion, ImageProvider.GetImageSource(Images.SmallImage.License));
            // Ingestion is listed twice under different keys: once as the Ingestion value above
            // and once as the data source count here. Both rows use the License icon.
            licenseOptionList.AddLicenseInfo(Platform.Interfaces.License.LicenseItem.IngestionDataSources, TLanguage.GetString(Language.IngestionDataSources), licenseInfo.IngestionDataSourcesCount, ImageProvider.GetImageSource(Images.SmallImage.License));

            // Alphabetical ordering
            foreach (var item in licenseOptionList.OrderBy(i => i.Name))
            {
                // Items arrive in the order OrderBy produces on Name, the localized label, so the
                // on-screen order changes with the language. OrderBy is stable, so two rows with
                // equal labels keep the order in which they were added. LicenseList is not cleared
                // here; items are only appended.
                LicenseList.Add(item);
            }
        }

        #endregion
    }
}
