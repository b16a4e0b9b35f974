using System;

namespace Lantedor.VideoSurveillance.Interfaces.Services
{
    /// <summary>
    /// Defines the video export service configuration.
    /// </summary>
    [Configuration.ConfigurationClass(DefaultName = "videoExportService")]
    public class VideoExportServiceConfiguration
    {
        /// <summary>
        /// Gets or sets the merge sequence threshold.
        /// </summary>
        /// <value>
        /// The merge sequence threshold.
        /// </value>
        [Configuration.ConfigurationProperty(Name = "mergeSequenceThreshold", DefaultValue = "00:00:05")]
        public TimeSpan MergeSequenceThreshold { get; set; }
    }
}
