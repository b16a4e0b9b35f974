/*
 * Builds the user control from its XAML markup and holds no other logic of its own.
 */
using System.Windows.Controls;

namespace APIBridge.Metro.Views
{
    public partial class WindowsServiceView : UserControl
    {
        public WindowsServiceView()
        {
            InitializeComponent();
        }
    }
}
