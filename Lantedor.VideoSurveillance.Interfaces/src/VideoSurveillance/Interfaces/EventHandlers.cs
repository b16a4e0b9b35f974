using Lantedor.VideoSurveillance.Interfaces.Services;

namespace Lantedor.VideoSurveillance.Interfaces
{
    /// <summary>
    /// Handles the end of a video conversion
    /// </summary>
    public delegate void ConversionCompletedEventHandler(object sender, ConversionCompletedEventArgs e);

    /// <summary>
    /// Handles the start of a video conversion
    /// </summary>
    public delegate void ConversionStartedEventHandler(object sender, ConversionStartedEventArgs e);

    /// <summary>
    /// Handles the statistics received during a video conversion
    /// </summary>
    public delegate void ConversionStatisticsReceivedEventHandler(object sender, ConversionStatisticsReceivedEventArgs e);

    /// <summary>
    /// Handles the end of a directory copy
    /// </summary>
    public delegate void DirectoryCopyCompletedEventHandler(object sender, DirectoryCopyCompletedEventArgs e);

    /// <summary>
    /// Handles the start of a directory copy
    /// </summary>
    public delegate void DirectoryCopyStartedEventHandler(object sender, DirectoryCopyStartedEventArgs e);

    /// <summary>
    /// Handles the statistics received during a directory copy
    /// </summary>
    public delegate void DirectoryCopyStatisticsReceivedEventHandler(object sender, DirectoryCopyStatisticsReceivedEventArgs e);

    /// <summary>
    /// Handles the end of a video export
    /// </summary>
    public delegate void ExportCompletedEventHandler(object sender, VideoExportCompletedEventArgs e);

    /// <summary>
    /// Handles the start of a video export
    /// </summary>
    public delegate void ExportStartedEventHandler(object sender, VideoExportStartedEventArgs e);

    /// <summary>
    /// Handles the statistics received during a video export
    /// </summary>
    public delegate void ExportStatisticsReceivedEventHandler(object sender, VideoExportStatisticsReceivedEventArgs e);
}
