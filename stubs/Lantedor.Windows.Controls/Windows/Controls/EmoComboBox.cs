// Stand-in for Lantedor.Windows.Controls.EmoComboBox (host toolkit's styled combo box, assembly Lantedor.Windows.Controls).
namespace Lantedor.Windows.Controls
{
    public class EmoComboBox : System.Windows.Controls.ComboBox
    {
        public static readonly System.Windows.DependencyProperty SupportsTransparencyProperty = System.Windows.DependencyProperty.Register(
            nameof(SupportsTransparency), typeof(bool), typeof(EmoComboBox), new System.Windows.PropertyMetadata(false));

        /// <summary>Whether the drop-down may be drawn with a transparent background.</summary>
        public bool SupportsTransparency
        {
            get => (bool)GetValue(SupportsTransparencyProperty);
            set => SetValue(SupportsTransparencyProperty, value);
        }
    }
}
