using System;

namespace Lantedor.Synergis.Common.Interfaces.Convert
{
    /// <summary>
    /// Contains options that will be used when converting a video file
    /// </summary>
    public interface IVideoConversionOptions : ICloneable
    {
        /// <summary>
        /// GUID of the export profile to use
        /// </summary>
        Guid Profile { get; set; }

        /// <summary>
        /// Audio
        /// </summary>
        /// <value>True to include audio</value>
        bool ExportAudio { get; set; }

        /// <summary>
        /// Determines if we have to export the time on the video
        /// </summary>
        /// <value>True to show the time</value>
        bool DisplayDateTime { get; set; }
    }
}
