/*
 * Builds the rows of the AutoVu tab on the license options page. The constructor sets the tab's
 * icon, its title and the AutoVu custom-license category. The base presenter's ExtractLicenseInfo
 * clears LicenseList and then calls SetLicenseOptions, which turns fields of ITLicenseInfo into
 * rows. The rows are gathered in a local list, sorted by name and copied into LicenseList. The
 * base class then appends any AutoVu custom entries that have no row yet, and UpdateLicenseUsage
 * later fills in usage counts for every row.
 */
using System.Linq;
using System.Reflection;

using Lantedor.Platform.Interfaces.License;
using Lantedor.Sentinel.Common.DataObjects.License;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Common.Enumerations.Images;
using Lantedor.Sentinel.Common.Interfaces.License;
using Lantedor.Sentinel.Resources;
using Lantedor.Sentinel.Resources.LanguageSources.TrademarkProvider;
using Lantedor.Synergis.Common;

namespace Lantedor.Platform.Windows.Controls.License
{
    /// <summary>
    /// Presenter of the license panel of the Platform Options page.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class LicenseAutoVuPagePresenter : OptionsLicensePagePresenter
    {
        //--------------------------------------------------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseAutoVuPagePresenter"/> class.
        /// </summary>
        //--------------------------------------------------------------------------------------------
        public LicenseAutoVuPagePresenter()
        {
            // Icon and Name are ready before the page's InitializeComponent runs, because the page
            // constructor creates the presenter first.
            Icon = ImageProvider.GetImageSource(BrandImage.AutoVu);
            Name = TLanguage.GetString(TAC_LM.Platform_Plugin_AutoVu_Tab);
            // With this category set, the base class adds custom entries after these rows. It
            // takes them from the license's first segment, keeps those whose GroupName parses as
            // this Guid, and skips any whose Id already has a row.
            CustomLicenseCategory = Guids.LicenseCategory_AutoVu;
        }


        //--------------------------------------------------------------------------------------------
        /// <summary>
        /// Sets up the license items
        /// </summary>
        /// <param name="licenseInfo">The license information.</param>
        //--------------------------------------------------------------------------------------------
        protected override void SetLicenseOptions(ITLicenseInfo licenseInfo)
        {
            // Rows are collected here first so that LicenseList receives them already sorted,
            // rather than in the order of the calls below.
            var licenseList = new LicenseOptionList();

            // The mapping row appears only when an engine value is set; zero skips it. The int is
            // cast to MapEngine and shown with ToString, so a value with no named member displays
            // as its number: an undefined 42 displays "42".
            if (licenseInfo.iAutoVuMapping != 0)
            {
                licenseList.AddLicenseInfo(LicenseItem.AutoVuMapping,
                    TTrademark.GetString(TrademarkList.AutoVu_MapProvider), ((MapEngine)licenseInfo.iAutoVuMapping).ToString(),
                    ImageProvider.GetImageSource(SmallImage.World));
            }

            // Geocoding follows the same rule: zero hides the row, and any other value is shown by
            // its MapEngine name or number.
            if (licenseInfo.iAutoVuGeocoding != 0)
            {
                licenseList.AddLicenseInfo(LicenseItem.AutoVuGeocoding,
                    TTrademark.GetString(TrademarkList.AutoVu_GeocodingProvider), ((MapEngine)licenseInfo.iAutoVuGeocoding).ToString(),
                    ImageProvider.GetImageSource(SmallImage.World));
            }

            // From here on every row is added unconditionally, so a value of zero still produces a
            // visible row, unlike the two engine rows above.
            licenseList.AddLicenseInfo(LicenseItem.AutoVuXmlImportModule, TLanguage.GetString(TAC_LM.Platform_Option_XMLImport),
                licenseInfo.fXmlImportModule, ImageProvider.GetImageSource(SmallImage.ScriptFile));

            // The two exporter endpoint counts are distinct license items, so UpdateLicenseUsage
            // queries usage and maximum separately for each.
            licenseList.AddLicenseInfo(LicenseItem.AutoVuDataExporterEndpointCount, TLanguage.GetString(TAC_LM.Plugin_AutoVuDataExporterEndpointCount),
                licenseInfo.iNumAutoVuDataExporterEndpoints, ImageProvider.GetImageSource(SmallImage.Externalsystem));

            licenseList.AddLicenseInfo(LicenseItem.AutoVuDataExporterJson2EndpointsCount, TLanguage.GetString(TAC_LM.Plugin_AutoVuDataExporterJson2EndpointsCount),
                licenseInfo.iNumAutoVuDataExporterJson2Endpoints, ImageProvider.GetImageSource(SmallImage.Externalsystem));

            licenseList.AddLicenseInfo(LicenseItem.AutoVuExternalSystemCount,
                TTrademark.GetString(TrademarkList.AutoVu_ExternalSystemCount), licenseInfo.iNumAutoVuExternalSystem,
                ImageProvider.GetImageSource(SmallImage.AutoVuExternalSystem));

            licenseList.AddLicenseInfo(LicenseItem.AutoVuFixedSharpCount,
                TTrademark.GetString(TrademarkList.AutoVu_FixedSharpLPRSCount), licenseInfo.iNumAutoVuFixedSharp,
                ImageProvider.GetImageSource(SmallImage.Generator));

            // The law enforcement, city, light, university, MLPI and map-info patroller rows share
            // the LPR unit icon; only the item, label and count differ.
            licenseList.AddLicenseInfo(LicenseItem.AutoVuLawEnforcementCount,
                TTrademark.GetString(TrademarkList.AutoVu_LawEnforcementCount), licenseInfo.iNumAutoVuLawEnforcement,
                ImageProvider.GetImageSource(SmallImage.AutoVuLPRUnit));

            licenseList.AddLicenseInfo(LicenseItem.AutoVuCityParkingEnforcementCount,
                TTrademark.GetString(TrademarkList.AutoVu_CityParkingEnforcementCount), licenseInfo.iNumAutoVuCityParkingEnforcement,
                ImageProvider.GetImageSource(SmallImage.AutoVuLPRUnit));

            licenseList.AddLicenseInfo(LicenseItem.AutoVuParkingEnforcementLightCount,
                TLanguage.GetString(TAC_LM.Platform_Option_AutoVu_ParkingEnforcementLight), licenseInfo.iNumAutoVuLightParkingEnforcements,
                ImageProvider.GetImageSource(SmallImage.AutoVuLPRUnit));

            licenseList.AddLicenseInfo(LicenseItem.AutoVuUniversityParkingEnforcementCount,
                TTrademark.GetString(TrademarkList.AutoVu_UniversityParkingEnforcementCount), licenseInfo.iNumAutoVuUniversityParkingEnforcement,
                ImageProvider.GetImageSource(SmallImage.AutoVuLPRUnit));

            licenseList.AddLicenseInfo(LicenseItem.AutoVuMlpiPatrollerCount,
                TTrademark.GetString(TrademarkList.AutoVu_MlpiPatrollerCount), licenseInfo.iNumAutoVuMlpiPatrollers,
                ImageProvider.GetImageSource(SmallImage.AutoVuLPRUnit));

            licenseList.AddLicenseInfo(LicenseItem.AutoVuPatrollersWithMapInfoCount,
                TTrademark.GetString(TrademarkList.AutoVu_PatrollersWithMapInfoCount), licenseInfo.iNumAutoVuPatrollersWithMapInfo,
                ImageProvider.GetImageSource(SmallImage.AutoVuLPRUnit));

            licenseList.AddLicenseInfo(LicenseItem.AutovuParkingZoneCount,
                TTrademark.GetString(TrademarkList.AutoVu_ParkingZone), licenseInfo.iNumAutoVuParkingZones,
                ImageProvider.GetImageSource(SmallImage.StaggeredColumns));

            licenseList.AddLicenseInfo(LicenseItem.AutoVuMotoscanCount,
                TLanguage.GetString(TAC_LM.Platform_Option_AutoVu_MotoscanUnitCount), licenseInfo.iNumAutoVuMotoscans,
                ImageProvider.GetImageSource(SmallImage.ArmouredCar));

            // Rows are ordered by each option's Name. OrderBy is stable, so options with equal
            // names keep the order in which they were added above. Custom entries that the base
            // class adds afterwards follow these sorted rows.
            foreach (var licenseOption in licenseList.OrderBy(i => i.Name))
            {
                // Each Add raises LicenseList's CollectionChanged. The base handler then rescans
                // the list for a supported option and raises LicenseListChanged, so listeners are
                // notified once per row.
                LicenseList.Add(licenseOption);
            }
        }


        //--------------------------------------------------------------------------------------------
        /// <summary>
        /// Determines whether Bing is used.
        /// </summary>
        /// <param name="licenseInfo">The license information.</param>
        /// <returns>True if Bing is used.</returns>
        //--------------------------------------------------------------------------------------------
        private bool IsBingUsed(ITLicenseInfo licenseInfo)
        {
            // True when either engine value equals CustomBing. For example, mapping 0 with
            // geocoding set to CustomBing still returns true.
            return licenseInfo.iAutoVuMapping == (int)MapEngine.CustomBing ||
                   licenseInfo.iAutoVuGeocoding == (int)MapEngine.CustomBing;
        }
    }
}
