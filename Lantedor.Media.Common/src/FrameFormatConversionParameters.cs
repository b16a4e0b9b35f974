/*
 * Bundles the four inputs of one frame conversion: the source format and dimension, and the
 * destination format and resolution. All four are get-only, so an instance cannot change after it
 * is built.
 */
namespace Lantedor.Media.Common
{
    /// <summary>Source and destination of an ISoftwareFormatConverter.Scale call.</summary>
    public class FrameFormatConversionParameters
    {
        /// <summary>
        /// Stores each argument as given, with no checks.
        /// </summary>
        public FrameFormatConversionParameters(VideoFrameFormat sourceFormat, VideoFrameDimension sourceDimension,
            VideoFrameFormat destinationFormat, Resolution destinationResolution)
        {
            SourceFormat = sourceFormat;
            SourceDimension = sourceDimension;
            DestinationFormat = destinationFormat;
            DestinationResolution = destinationResolution;
        }

        public VideoFrameFormat SourceFormat { get; }
        public VideoFrameDimension SourceDimension { get; }
        public VideoFrameFormat DestinationFormat { get; }
        public Resolution DestinationResolution { get; }
    }
}
