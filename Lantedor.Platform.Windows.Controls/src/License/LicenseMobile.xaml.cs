using System.Reflection;

namespace Lantedor.Platform.Windows.Controls.License
{
    /// <summary>
    /// Specialized license options control that displays only Mobile licenses.
    /// </summary>
    /// <seealso cref="Lantedor.Platform.Windows.Controls.License.OptionsLicensePage" />
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public partial class LicenseMobile
    {
        public LicenseMobile()
        {
            // The presenter is set before InitializeComponent so bindings created from the markup
            // find it in place.
            Presenter = new LicenseMobilePresenter();
            InitializeComponent();
        }
    }
}
