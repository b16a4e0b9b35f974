/*
 * Creates the control's XAML-declared elements; the code-behind adds no behaviour of its own.
 */
using System.Windows.Controls;

namespace APIBridge.Metro.Views
{
    public partial class OrganizeAreasView : UserControl
    {
        public OrganizeAreasView()
        {
            InitializeComponent();
        }
    }
}
