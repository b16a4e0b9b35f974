/*
 * Builds the user control from its XAML markup through InitializeComponent, with no other code.
 */
using System.Windows.Controls;

namespace APIBridge.Metro.Views
{
    public partial class StreamCycleView : UserControl
    {
        public StreamCycleView()
        {
            InitializeComponent();
        }
    }
}
