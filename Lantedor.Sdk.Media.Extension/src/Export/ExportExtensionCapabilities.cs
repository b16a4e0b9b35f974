using Lantedor.Media.Export;
using System;

namespace Lantedor.Sdk.Media.Extension.Export
{
    /// <summary>
    /// Defines the capabilities of an export extension.
    /// </summary>
    [Flags]
    public enum ExportExtensionCapabilities
    {
        /// <summary>
        /// None capability.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Export.ExportExtensionCapabilities.None)]
        None = 0,

        /// <summary>
        /// Represents the Bit Rate of the feed.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Export.ExportExtensionCapabilities.BitRate)]
        BitRate = 1,

        /// <summary>
        /// Represents the progress of the export.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Export.ExportExtensionCapabilities.Progress)]
        Progress = 2,

        /// <summary>
        /// Represents the Average FPS of the feed.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Export.ExportExtensionCapabilities.FrameRate)]
        FrameRate = 4,

        /// <summary>
        /// Represents the capability to watermark exported videos.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Export.ExportExtensionCapabilities.Watermarking)]
        Watermarking = 8,
        
        /// <summary>
        /// The export extension is capable of exporting new file event.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Export.ExportExtensionCapabilities.ExportingNewFileEvent)]
        ExportingNewFileEvent = 16,

        /// <summary>
        /// All the available statistics.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Export.ExportExtensionCapabilities.All)]
        All = int.MaxValue,
    }
}
