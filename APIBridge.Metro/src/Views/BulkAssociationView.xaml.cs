/*
 * Code-behind for the bulk association view; it only loads its XAML layout.
 */
using System.Windows.Controls;

namespace APIBridge.Metro.Views
{
    public partial class BulkAssociationView : UserControl
    {
        public BulkAssociationView()
        {
            InitializeComponent();
        }
    }
}
