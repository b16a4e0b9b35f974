// Stand-in for Lantedor.Windows.Controls.TitlePasswordBox (host platform's password box with a title, assembly Lantedor.Windows.Controls): WPF's password box inside.
using System.Security;

namespace Lantedor.Windows.Controls
{
    public class TitlePasswordBox : System.Windows.Controls.ContentControl
    {
        private readonly System.Windows.Controls.PasswordBox _box = new System.Windows.Controls.PasswordBox();

        public TitlePasswordBox()
        {
            Content = _box;
        }

        public string Password => _box.Password;

        public SecureString SecurePassword => _box.SecurePassword;
    }
}
