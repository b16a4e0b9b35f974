// Stand-in for Lantedor.Windows.Controls.EmoTextBox (host platform's text box, assembly Lantedor.Windows.Controls): its alphanumeric rule accepts text made only of letters and digits.
using System.Linq;
using System.Windows.Controls;

namespace Lantedor.Windows.Controls
{
    public class EmoTextBox : TextBox
    {
        protected virtual bool IsValueValidForAlphanumeric(string text)
        {
            return text != null && text.All(char.IsLetterOrDigit);
        }
    }
}
