using Lantedor.Platform.Maps.Resources;
using Lantedor.Platform.Windows.Controls;
using Lantedor.Platform.Windows.Controls.Tools.SurfaceEditor;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.Mapping;
using Lantedor.Windows.Controls.SurfaceEditor;
using System;

namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// Defines a base tool to draw a region shape on the map.
    /// </summary>
    public abstract class RegionDesignerTool : RadioButtonTool
    {
        /// <summary>
        /// Gets the id of the tool in the SurfaceEditor.
        /// </summary>
        public abstract Guid MapToolId { get; }

        /// <summary>
        /// Called when the item is selected.
        /// </summary>
        protected override void OnSelected()
        {
            // The base selection logic runs before the editor's active tool is switched.
            base.OnSelected();
            SurfaceEditor editor = GetSurfaceEditor();
            if (editor != null)
            {
                // The editor looks up the tool by the id the subclass gives, which keeps each
                // shape tool bound to its own drawing tool.
                editor.ActiveTool = editor.GetTool(MapToolId);
            }
        }

        /// <summary>
        /// Called when [unselected].
        /// </summary>
        protected override void OnUnselected()
        {
            base.OnUnselected();
            SurfaceEditor editor = GetSurfaceEditor();
            if (editor != null)
            {
                // Clearing the element type stops the editor from creating more shapes once the
                // tool is unselected.
                editor.CreateElementType = null;
            }
        }
    }
}
