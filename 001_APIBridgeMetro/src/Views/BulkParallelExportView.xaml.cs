using System.Windows.Controls;

namespace APIBridge.Metro.Views
{
    public partial class BulkParallelExportView : UserControl
    {
        public BulkParallelExportView()
        {
            InitializeComponent();
        }
    }
}
