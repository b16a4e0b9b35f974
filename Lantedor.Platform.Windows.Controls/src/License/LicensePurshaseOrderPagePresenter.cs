namespace Lantedor.Platform.Windows.Controls.License
{
    using Lantedor.Sentinel.Common.Interfaces.License;
    using System.Reflection;
    using System.Windows;

    /// <summary>
    /// A License Purchase order presenter.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class LicensePurshaseOrderPagePresenter : LicensePagePresenter
    {
        #region dependency properties

        /// <summary>
        /// The "WebContent" dependency property.
        /// </summary>
        public static readonly DependencyProperty WebContentProperty =
               DependencyProperty.Register(nameof(WebContent), typeof(XslPage), typeof(LicensePurshaseOrderPagePresenter),
               new UIPropertyMetadata(null));
        #endregion dependency properties

        /// <summary>
        /// Initializes a new instance of the <see cref="LicensePurshaseOrderPagePresenter"/> class.
        /// </summary>
        public LicensePurshaseOrderPagePresenter()
        {
            // The localized string set here is the page name the presenter exposes.
            Name = Sentinel.Resources.TLanguage.GetString(4632);
        }

        /// <summary>
        /// Gets or sets the web content.
        /// </summary>
        /// <value>The web content.</value>
        public XslPage WebContent
        {
            get { return (XslPage)GetValue(WebContentProperty); }
            set { SetValue(WebContentProperty, value); }
        }

        /// <summary>
        /// Called when [license updated].
        /// </summary>
        /// <param name="licenseInfo">The license information.</param>
        public override void UpdateLicense(ITLicenseInfo licenseInfo)
        {
            try
            {
                // A failure to build the page from the license content is swallowed and leaves the
                // previous WebContent in place, so one bad license does not break the options
                // dialog.
                WebContent = new XslPage(licenseInfo.szPurchaseOrderContent, licenseInfo.szPurchaseOrderView);
            }
            catch
            {
            }
        }
    }
}
