// Stand-in for Lantedor.Windows.Controls.InfoTextBox (host platform's text box with an information hint, assembly Lantedor.Windows.Controls).
namespace Lantedor.Windows.Controls
{
    public class InfoTextBox : System.Windows.Controls.TextBox
    {
    }
}
