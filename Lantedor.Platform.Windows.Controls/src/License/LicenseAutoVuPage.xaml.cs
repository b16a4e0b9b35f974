using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Lantedor.Platform.Windows.Controls.License
{
    /// <summary>
    /// Interaction logic for LicenseAutoVuPage.xaml
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public partial class LicenseAutoVuPage
    {
        //--------------------------------------------------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseAutoVuPage"/> class.
        /// </summary>
        //--------------------------------------------------------------------------------------------
        public LicenseAutoVuPage()
        {
            // The presenter must be assigned before InitializeComponent, because the XAML binds
            // ItemsSource to Presenter.LicenseList as soon as it loads.
            Presenter = new LicenseAutoVuPagePresenter();
            InitializeComponent();
        }
    }
}
