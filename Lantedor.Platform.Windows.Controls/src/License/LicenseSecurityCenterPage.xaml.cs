namespace Lantedor.Platform.Windows.Controls.License
{
    using System.Reflection;

    /// <summary>
    /// Interaction logic for LicenseSecurityCenterPage.xaml.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public partial class LicenseSecurityCenterPage : OptionsLicensePage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseSecurityCenterPage"/> class.
        /// </summary>
        public LicenseSecurityCenterPage()
        {
            // The presenter is assigned before InitializeComponent so that markup bindings to
            // Presenter see it from the start.
            this.Presenter = new LicenseSecurityCenterPagePresenter();
            InitializeComponent();
        }
    }
}
