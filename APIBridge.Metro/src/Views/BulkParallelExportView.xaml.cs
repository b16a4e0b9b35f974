using System.Windows.Controls;
using APIBridge.Metro.ViewModels;

namespace APIBridge.Metro.Views
{
    public partial class BulkParallelExportView : UserControl
    {
        /// <summary>The main view model gives this step no view model, so the view makes its own.</summary>
        public BulkParallelExportView()
        {
            InitializeComponent();
            DataContext = new BulkParallelExportViewModel();
        }
    }
}
