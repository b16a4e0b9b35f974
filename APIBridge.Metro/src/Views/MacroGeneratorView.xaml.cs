/*
 * Builds the user control from its XAML markup and holds no logic of its own.
 */
using System.Windows.Controls;

namespace APIBridge.Metro.Views
{
    public partial class MacroGeneratorView : UserControl
    {
        public MacroGeneratorView()
        {
            InitializeComponent();
        }
    }
}
