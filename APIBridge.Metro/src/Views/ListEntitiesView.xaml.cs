/*
 * Creates the control's XAML-declared elements through InitializeComponent and does nothing more.
 */
using System.Windows.Controls;

namespace APIBridge.Metro.Views
{
    public partial class ListEntitiesView : UserControl
    {
        public ListEntitiesView()
        {
            InitializeComponent();
        }
    }
}
