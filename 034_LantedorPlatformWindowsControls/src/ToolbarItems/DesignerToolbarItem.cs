using System.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.ToolbarItems
{
    /// <summary>
    /// An item of the <see cref="Designer"/>'s toolbar; its look comes from the theme of each
    /// subclass (for example the button tool).
    /// </summary>
    public class DesignerToolbarItem : Control
    {
    }
}
