using System.Windows;
using System.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// A combo box displaying the different values of the enum type, with a detailed description for each value.
    /// </summary>
    public partial class DetailedEnumComboBox
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DetailedEnumComboBox" /> class.
        /// </summary>
        public DetailedEnumComboBox()
        {
            // The style is read before InitializeComponent so any style set in the markup
            // overrides it; the cast throws if the resource exists but is not a Style.
            this.Style = (Style)Application.Current.Resources["PianoGlassComboBox"];
            InitializeComponent();
        }
    }
}
