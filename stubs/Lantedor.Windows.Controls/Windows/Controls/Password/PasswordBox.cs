// Stand-in for Lantedor.Windows.Controls.Password.PasswordBox (host platform's password box, assembly Lantedor.Windows.Controls): WPF's password box inside.
using System.Security;

namespace Lantedor.Windows.Controls.Password
{
    public class PasswordBox : System.Windows.Controls.ContentControl
    {
        private readonly System.Windows.Controls.PasswordBox _box = new System.Windows.Controls.PasswordBox();

        public PasswordBox()
        {
            Content = _box;
        }

        public string Password => _box.Password;

        public SecureString SecurePassword => _box.SecurePassword;
    }
}
