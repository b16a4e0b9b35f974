/*
 * Creates the control's XAML-declared elements; the code-behind holds no logic beyond
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace APIBridge.Metro.Views
{
    public partial class UnconnectedDecodersView : UserControl
    {
        public UnconnectedDecodersView()
        {
            InitializeComponent();
        }
    }
}
