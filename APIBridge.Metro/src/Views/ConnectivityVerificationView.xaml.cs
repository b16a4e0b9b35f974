/*
 * Code-behind for the connectivity verification view; it only loads its XAML through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace APIBridge.Metro.Views
{
    public partial class ConnectivityVerificationView : UserControl
    {
        public ConnectivityVerificationView()
        {
            InitializeComponent();
        }
    }
}
