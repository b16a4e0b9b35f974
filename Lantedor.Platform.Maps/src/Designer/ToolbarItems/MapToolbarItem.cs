using System;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Maps.Editor.Designer;

namespace Lantedor.Platform.Maps.Designer.ToolbarItems
{
    /// <summary>
    /// Base for map designer toolbar items. It holds the designer and workspace and tracks the
    /// designer's map-loaded state.
    /// </summary>
    public class MapToolbarItem : ContentControl, IDisposable
    {
        /// <summary>
        /// Gets the <see cref="MapEditorDesigner"/> used for this item.
        /// </summary>
        public MapEditorDesigner Designer { get; private set; }

        /// <summary>
        /// Gets the <see cref="IWorkspace"/> injected for this item.
        /// </summary>
        public IWorkspace Workspace { get; private set; }

        /// <summary>
        /// Disposes resources used for this instance.
        /// </summary>
        public virtual void Dispose()
        {
            UnsubscribeMapDesigner();
        }

        private void OnMapDesignerIsMapLoadedChanged(object sender, EventArgs e)
        {
            // Re-evaluates IsEnabled each time the designer's map-loaded state changes.
            CoerceValue(IsEnabledProperty);
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public void Initialize(IWorkspace workspace, MapEditorDesigner designer)
        {
            // Designer must be assigned before subscribing. A null designer means no map-loaded
            // tracking and no unsubscription on Dispose.
            Workspace = workspace;
            Designer = designer;
            SubscribeMapDesigner();
            FocusVisualStyle = null;
            // Runs last, so overrides can rely on Workspace and Designer already being set.
            Initialize();
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public virtual void Initialize()
        {
        }

        private void SubscribeMapDesigner()
        {
            if (Designer is not null)
            {
                Designer.IsMapLoadedChanged += OnMapDesignerIsMapLoadedChanged;
            }
        }

        private void UnsubscribeMapDesigner()
        {
            if (Designer is not null)
            {
                Designer.IsMapLoadedChanged -= OnMapDesignerIsMapLoadedChanged;
            }
        }
    }
}
