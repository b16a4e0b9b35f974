/*
 * Sets up the mobile license page: the constructor gives it a localized name and the mobile
 * license category. SetLicenseOptions turns an ITLicenseInfo into three count-based options for
 * mobiles, web clients and clients, sorts them by display name and appends them to LicenseList.
 * Each count goes through the int overload of AddLicenseInfo, which marks an option as granted
 * only when its count is non-zero.
 */
using System.Linq;
using System.Reflection;
using Lantedor.Platform.Interfaces.License;
using Lantedor.Sentinel.Common.Enumerations.Images;
using Lantedor.Sentinel.Common.Interfaces.License;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config;

namespace Lantedor.Platform.Windows.Controls.License
{
    /// <summary>
    /// The presenter for mobile license-related information.
    /// </summary>
    /// <seealso cref="OptionsLicensePagePresenter" />
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class LicenseMobilePresenter : OptionsLicensePagePresenter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseMobilePresenter"/> class.
        /// </summary>
        public LicenseMobilePresenter()
        {
            Name = TLanguage.GetString(17075);
            CustomLicenseCategory = Guids.LicenseCategory_Mobile;
        }

        /// <summary>
        /// Sets the license options.
        /// </summary>
        /// <param name="licenseInfo">License information.</param>
        protected override void SetLicenseOptions(ITLicenseInfo licenseInfo)
        {
            // A temporary list holds the options so they can be sorted before they reach
            // LicenseList.
            var licenseOptions = new LicenseOptionList();

            licenseOptions.AddLicenseInfo(LicenseItem.Mobiles, TLanguage.GetString(7342), licenseInfo.NumberOfMobiles, ImageProvider.GetImageSource(SmallImage.App));
            licenseOptions.AddLicenseInfo(LicenseItem.WebClientCount, TLanguage.GetString(2672), licenseInfo.iNumOfWebClients, ImageProvider.GetImageSource(SmallImage.Webclient));
            SmallImage icon = SmallImage.Clients;
            // SaaS installations show the client count with the administrative-task client icon
            // instead of the usual clients icon.
            if (Define.Product.IsSaasInstallation)
            {
                icon = SmallImage.AdministrativeTaskClient;
            }
            licenseOptions.AddLicenseInfo(LicenseItem.ClientCount, TLanguage.GetString(492), licenseInfo.iNumOfClient, ImageProvider.GetImageSource(icon));

            // The order follows the localized names, so it can differ between languages. Options
            // are added to LicenseList without removing the entries it already holds.
            foreach (LicenseOption licenseOption in licenseOptions.OrderBy(i => i.Name))
            {
                LicenseList.Add(licenseOption);
            }
        }
    }
}
