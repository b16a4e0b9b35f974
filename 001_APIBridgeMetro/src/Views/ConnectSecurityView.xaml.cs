using System.Windows.Controls;

namespace APIBridge.Metro.Views
{
    public partial class ConnectSecurityView : UserControl
    {
        public ConnectSecurityView()
        {
            InitializeComponent();
        }
    }
}
