/*
 * Builds the user control from its XAML markup through InitializeComponent, with no further code.
 */
using System.Windows.Controls;

namespace APIBridge.Metro.Views
{
    public partial class MismatchedConnectionsView : UserControl
    {
        public MismatchedConnectionsView()
        {
            InitializeComponent();
        }
    }
}
