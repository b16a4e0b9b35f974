namespace Lantedor.Platform.Windows.Controls.ToolbarItems
{
    using System.Windows.Input;
    using Lantedor.Platform.Windows.Controls.Maps;
    using Lantedor.Platform.Windows.Controls.Tools;

    /// <summary>
    /// Toolbar button that removes the region selected in a <see cref="MapSurfaceEditor"/>.
    /// </summary>
    public class DeleteToolbarItem : ButtonTool
    {
        private MapSurfaceEditor m_surfaceEditor;

        /// <summary>
        /// Gives the item the surface editor whose selected region it removes.
        /// </summary>
        public void Initialize(MapSurfaceEditor surfaceEditor)
        {
            m_surfaceEditor = surfaceEditor;
            ClickCommand = new RoutedCommand();
            CommandBindings.Add(new CommandBinding(ClickCommand, (sender, e) => m_surfaceEditor?.RemoveSelectedRegion()));
        }
    }
}
