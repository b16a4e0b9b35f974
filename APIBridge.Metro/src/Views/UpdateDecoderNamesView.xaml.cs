/*
 * Builds the user control from its XAML markup through InitializeComponent, adding no further
 * behaviour.
 */
using System.Windows.Controls;

namespace APIBridge.Metro.Views
{
    public partial class UpdateDecoderNamesView : UserControl
    {
        public UpdateDecoderNamesView()
        {
            InitializeComponent();
        }
    }
}
