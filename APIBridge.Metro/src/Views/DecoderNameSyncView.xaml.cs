/*
 * Code-behind for the decoder name sync view; it only loads its XAML layout.
 */
using System.Windows.Controls;

namespace APIBridge.Metro.Views
{
    public partial class DecoderNameSyncView : UserControl
    {
        public DecoderNameSyncView()
        {
            InitializeComponent();
        }
    }
}
