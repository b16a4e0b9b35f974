/*
 * Supplies the Plan Manager license option page. Its presenter's constructor sets the icon,
 * display name and license category. The SetLicenseOptions override builds four options from the
 * license information and appends them, sorted by display name, to the inherited LicenseList. The
 * page class creates that presenter before its markup loads, so bindings see a presenter from the
 * start.
 */
using Lantedor.Platform.Interfaces.License;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common;
using System.Linq;
using System.Reflection;

namespace Lantedor.Platform.Windows.Controls.License
{
using Images = Lantedor.Sentinel.Common.Enumerations.Images;

	/// <summary>
	/// Licence presenter for the Option Page
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	public class LicensePlanManagerPagePresenter : OptionsLicensePagePresenter
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="LicensePlanManagerPagePresenter"/> class.
		/// </summary>
		public LicensePlanManagerPagePresenter() : base()
		{
			Icon = ImageProvider.GetImageSource(Images.BrandImage.PlanManager);
			Name = "Plan Manager";
			CustomLicenseCategory = Guids.LicenseCategory_PlanManager;
		}

		/// <summary>
		/// Sets the license information
		/// </summary>
		/// <param name="licenseInfo">Hardware Key license information.</param>
		protected override void SetLicenseOptions(Lantedor.Sentinel.Common.Interfaces.License.ITLicenseInfo licenseInfo)
		{
			LicenseOptionList optionList = new LicenseOptionList();

			// Each entry pairs a LicenseItem key with a localized display name, the matching value
			// from licenseInfo and an icon. All four entries use the same small image.
			optionList.AddLicenseInfo(LicenseItem.PlanManagerBasic, TLanguage.GetString(8176), licenseInfo.PlanManagerBasic, ImageProvider.GetImageSource(Images.SmallImage.PlanManagerBasicLicense));
			optionList.AddLicenseInfo(LicenseItem.PlanManagerAdvancedMap, TLanguage.GetString(8177), licenseInfo.PlanManagerAdvancedMap, ImageProvider.GetImageSource(Images.SmallImage.PlanManagerBasicLicense));
			optionList.AddLicenseInfo(LicenseItem.PlanManagerGIS, TLanguage.GetString(8178), licenseInfo.PlanManagerGIS, ImageProvider.GetImageSource(Images.SmallImage.PlanManagerBasicLicense));
			optionList.AddLicenseInfo(LicenseItem.PlanManagerArcGIS, TLanguage.GetString(13396), licenseInfo.PlanManagerArcGIS, ImageProvider.GetImageSource(Images.SmallImage.PlanManagerBasicLicense));

			// Sorting uses the localized Name, so the displayed order follows the current language
			// rather than the order of the calls above. Options are appended to whatever
			// LicenseList already holds.
			foreach (LicenseOption option in optionList.OrderBy(item => item.Name))
			{
				this.LicenseList.Add(option);
			}
		}
	}

	/// <summary>
	/// Interaction logic for LicensePlanManagerPage.xaml
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	public partial class LicensePlanManagerPage : OptionsLicensePage
	{
		#region Constructor

		public LicensePlanManagerPage()
		{
			// Sets the base class's Presenter dependency property before InitializeComponent, so
			// markup bound to Presenter finds this instance.
			Presenter = new LicensePlanManagerPagePresenter();
			InitializeComponent();
		}

		#endregion

	}
}
