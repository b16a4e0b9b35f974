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
    /// Defines a tool to draw circle shape on the map.
    /// </summary>
    public sealed class CircleTool : RegionDesignerTool
    {
        /// <summary>
        /// Gets the id of the tool in the SurfaceEditor.
        /// </summary>
        public override Guid MapToolId => MapToolIds.MapCircleTool;

        /// <summary>
        /// Initializes a new instance of the <see cref="CircleTool"/> class.
        /// </summary>
        public CircleTool()
        {
            // This title is a fixed English string and is not translated, unlike the other tools.
            Title = "Draw circle";
            // The icon is a small image, sized for a toolbar button.
            Icon = ImageProvider.GetImageSource(Images.SmallImage.Circle);
        }
    }
}
