using System.Windows;

namespace APIBridge.Metro
{
    /// <summary>The main window: the steps on the left, the selected step's screen, and the log panel.</summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
