namespace Lantedor.Platform.Windows.Controls.ToolbarItems
{
    using System.Windows.Controls;

    /// <summary>
    /// Base of the items shown in the toolbar of a <see cref="Designer"/> (see
    /// <see cref="Designer.ToolbarItems"/>); each item supplies its own look through its default style, or shows the
    /// toolbar item it is given as its content.
    /// </summary>
    public class DesignerToolbarItem : ContentControl
    {
        /// <summary>
        /// Prepares the item before its owner attaches what it works on: builds its visual tree.
        /// </summary>
        public void Initialize()
        {
            ApplyTemplate();
        }
    }
}
