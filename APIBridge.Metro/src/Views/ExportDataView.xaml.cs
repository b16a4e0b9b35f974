/*
 * Code-behind for the export data view; it only loads its XAML layout.
 */
using System.Windows.Controls;

namespace APIBridge.Metro.Views
{
    public partial class ExportDataView : UserControl
    {
        public ExportDataView()
        {
            InitializeComponent();
        }
    }
}
