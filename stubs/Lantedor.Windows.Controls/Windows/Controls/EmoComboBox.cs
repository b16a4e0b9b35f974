// Stand-in for Lantedor.Windows.Controls.EmoComboBox (host toolkit's styled combo box, assembly Lantedor.Windows.Controls).
namespace Lantedor.Windows.Controls
{
    public class EmoComboBox : System.Windows.Controls.ComboBox
    {
        /// <summary>Whether the drop-down may be drawn with a transparent background.</summary>
        public bool SupportsTransparency { get; set; }
    }
}
