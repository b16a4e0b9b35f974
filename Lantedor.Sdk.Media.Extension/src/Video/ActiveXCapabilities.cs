using Lantedor.Media.Events;
using System;

namespace Lantedor.Sdk.Media.Extension.Video
{
    /// <summary>
    /// Defines the capabilities of an ActiveX extension.
    /// </summary>
    [Flags]
    public enum ActiveXCapabilities
    {
        /// <summary>
        /// None capability.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Events.ActiveXCapabilities.None)]
        None = 0,
        /// <summary>
        /// The video capabilities extension supports overlays.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Events.ActiveXCapabilities.SupportsOverlays)]
        SupportsOverlays = 1,
        /// <summary>
        /// The video expanded extension requires title bar.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Events.ActiveXCapabilities.RequiresTitleBar)]
        RequiresTitleBar = 2,
        /// <summary>
        /// The video capabilities extension requires timeline outside overlay to be displayed.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Events.ActiveXCapabilities.RequiresNonOverlayTimeline)]
        RequiresNonOverlayTimeline = 4,
        /// <summary>
        /// All the available capabilities.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Events.ActiveXCapabilities.All)]
        All = 0x0FFFFFFF,
    }
}
