/*
 * Builds the user control from its XAML markup and holds no other logic.
 */
using System.Windows.Controls;

namespace APIBridge.Metro.Views
{
    public partial class ReassociateUnitView : UserControl
    {
        public ReassociateUnitView()
        {
            InitializeComponent();
        }
    }
}
