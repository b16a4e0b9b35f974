// Stand-in for Lantedor.Windows.Controls.EmoComboBox (host toolkit's styled combo box, assembly Lantedor.Windows.Controls).
namespace Lantedor.Windows.Controls
{
    public class EmoComboBox : System.Windows.Controls.ComboBox
    {
    }
}
