/*
 * Builds the user control from its XAML markup through InitializeComponent and holds no other
 * logic.
 */
using System.Windows.Controls;

namespace APIBridge.Metro.Views
{
    public partial class ListCamerasView : UserControl
    {
        public ListCamerasView()
        {
            InitializeComponent();
        }
    }
}
