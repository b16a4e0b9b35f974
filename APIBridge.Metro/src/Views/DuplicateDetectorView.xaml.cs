/*
 * Code-behind for the duplicate detector view; it only loads its XAML through InitializeComponent.
 */
using System.Windows.Controls;

namespace APIBridge.Metro.Views
{
    public partial class DuplicateDetectorView : UserControl
    {
        public DuplicateDetectorView()
        {
            InitializeComponent();
        }
    }
}
