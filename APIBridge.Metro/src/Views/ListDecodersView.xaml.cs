/*
 * Builds the user control from its XAML markup; the code-behind adds no behaviour.
 */
using System.Windows.Controls;

namespace APIBridge.Metro.Views
{
    public partial class ListDecodersView : UserControl
    {
        public ListDecodersView()
        {
            InitializeComponent();
        }
    }
}
