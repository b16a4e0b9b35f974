using System.Reflection;

using Lantedor.Platform.Windows.Controls.License;

namespace Lantedor.Platform.Windows.Controls.License
{
    /// <summary>
    /// Interaction logic for LicenseOmnicastPage.xaml
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public partial class LicenseOmnicastPage
    {
        //--------------------------------------------------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseOmnicastPage"/> class.
        /// </summary>
        //--------------------------------------------------------------------------------------------
        public LicenseOmnicastPage()
        {
            // The presenter must be set before InitializeComponent, because the XAML binding reads
            // Presenter.LicenseList.
            Presenter = new LicenseOmnicastPagePresenter();
            InitializeComponent();
        }
    }
}
