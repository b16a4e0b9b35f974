// Stand-in for Lantedor.Windows.Controls.Password.PasswordBox (host platform's password box, assembly Lantedor.Windows.Controls).
namespace Lantedor.Windows.Controls.Password
{
    public class PasswordBox : System.Windows.Controls.Control
    {
    }
}
