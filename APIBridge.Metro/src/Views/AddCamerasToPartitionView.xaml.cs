/*
 * Code-behind for the add-cameras-to-partition view; it only loads its XAML through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace APIBridge.Metro.Views
{
    public partial class AddCamerasToPartitionView : UserControl
    {
        public AddCamerasToPartitionView()
        {
            InitializeComponent();
        }
    }
}
