using Lantedor.Platform.Maps.Resources;
using Lantedor.Platform.Windows.Controls;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Resources;
using Images = Lantedor.Sentinel.Common.Enumerations.Images;
using Lantedor.Synergis.Common.Interfaces.Mapping;
using System;

namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// Defines a tool to draw polygon shape on the map.
    /// </summary>
    public sealed class PolygonTool : RegionDesignerTool
    {
        /// <summary>
        /// Gets the id of the tool in the SurfaceEditor.
        /// </summary>
        public override Guid MapToolId => MapToolIds.MapPolygonTool;

        /// <summary>
        /// Initializes a new instance of the <see cref="PolygonTool"/> class.
        /// </summary>
        public PolygonTool()
        {
            // The title comes from the localized string table, so it follows the user's language.
            Title = TLanguage.GetString(LMapsEditor.LMapsEditor_DrawPolygonTool_DrawPolygon);
            // The icon is a small image, sized for a toolbar button.
            Icon = ImageProvider.GetImageSource(Images.SmallImage.Polygon);
        }
    }
}
