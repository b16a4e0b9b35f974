/*
 * Code-behind for the associate-monitors view; it only loads its XAML through InitializeComponent.
 */
using System.Windows.Controls;

namespace APIBridge.Metro.Views
{
    public partial class AssociateMonitorsView : UserControl
    {
        public AssociateMonitorsView()
        {
            InitializeComponent();
        }
    }
}
