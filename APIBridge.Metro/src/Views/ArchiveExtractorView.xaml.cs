/*
 * Code-behind for the archive extractor view; it only loads its XAML through InitializeComponent.
 */
using System.Windows.Controls;

namespace APIBridge.Metro.Views
{
    public partial class ArchiveExtractorView : UserControl
    {
        public ArchiveExtractorView()
        {
            InitializeComponent();
        }
    }
}
