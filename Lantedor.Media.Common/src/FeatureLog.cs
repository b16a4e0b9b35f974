using Lantedor.Diagnostics.Logging;

namespace Lantedor.Media.Common
{
    /// <summary>
    /// Static class holding specific features loggers.
    /// </summary>
    public static class FeatureLog
    {
        /// <summary>
        /// Feature specific logger.
        /// </summary>
        public static ILogger ArchiveViewingLimitation { get; } = GlobalLogManager.GetClassLogger(typeof(ArchiveViewingLimitation));

        /// <summary>
        /// Feature specific logger.
        /// </summary>
        public static ILogger CameraBlocking { get; } = GlobalLogManager.GetClassLogger(typeof(CameraBlocking));

        /// <summary>
        /// Feature specific logger.
        /// </summary>
        public static ILogger AsfConversion { get; } = GlobalLogManager.GetClassLogger(typeof(AsfConversion));

        /// <summary>
        /// Feature specific logger.
        /// </summary>
        public static ILogger MediaPlayerInitialization { get; } = GlobalLogManager.GetClassLogger(typeof(MediaPlayerInitialization));

        /// <summary>
        /// Feature specific logger.
        /// </summary>
        public static ILogger GenerationChange { get; } = GlobalLogManager.GetClassLogger(typeof(GenerationChange));

        /// <summary>
        /// Feature specific logger.
        /// </summary>
        public static ILogger BandwidthControl { get; } = GlobalLogManager.GetClassLogger(typeof(BandwidthControl));

        /// <summary>
        /// Feature specific logger.
        /// </summary>
        public static ILogger FrameDrop { get; } = GlobalLogManager.GetClassLogger(typeof(FrameDrop));

        /// <summary>
        /// Feature specific logger.
        /// </summary>
        public static ILogger SdpUpdates { get; } = GlobalLogManager.GetClassLogger(typeof(SdpUpdates));
        
        /// <summary>
        /// Feature specific logger.
        /// </summary>
        public static ILogger StreamPrefetch { get; } = GlobalLogManager.GetClassLogger(typeof(StreamPrefetch));
        
        /// <summary>
        /// Feature specific logger.
        /// </summary>
        public static ILogger PipelineFlow { get; } = GlobalLogManager.GetClassLogger(typeof(PipelineFlow));

        /// <summary>
        /// Feature specific logger.
        /// </summary>
        public static ILogger UserBurning { get; } = GlobalLogManager.GetClassLogger(typeof(UserBurning));

        /// <summary>
        /// Feature specific logger.
        /// </summary>
        public static ILogger FileConversion { get; } = GlobalLogManager.GetClassLogger(typeof(FileConversion));
    }
    
    #region Per-feature diagnostics logs

    /// <summary>
    /// Logs information related to archive viewing limitations.
    /// </summary>
    public class ArchiveViewingLimitation
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ArchiveViewingLimitation()
        {
        }
    }

    /// <summary>
    /// Logs information related to camera blocking.
    /// </summary>
    public class CameraBlocking
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public CameraBlocking()
        {
        }
    }

    /// <summary>
    /// Logs information about ASF conversions.
    /// </summary>
    public class AsfConversion
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public AsfConversion()
        {
        }
    }

    /// <summary>
    /// Logs information about archive generation change operations.
    /// </summary>
    public class GenerationChange
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public GenerationChange()
        {
        }
    }

    /// <summary>
    /// Logs information about mediaplayer initialization.
    /// </summary>
    public class MediaPlayerInitialization
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public MediaPlayerInitialization()
        {
        }
    }

    /// <summary>
    /// Logs information about bandwidth control when streaming audio/video.
    /// </summary>
    public class BandwidthControl
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public BandwidthControl()
        {
        }
    }

    /// <summary>
    /// Logs information about frame drops.
    /// </summary>
    public class FrameDrop
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public FrameDrop()
        {
        }
    }

    /// <summary>
    /// Logs information about SDP messages received while streaming.
    /// </summary>
    public class SdpUpdates
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public SdpUpdates()
        {
        }
    }
    
    /// <summary>
    /// Logs information about stream pre-fetching and seeking.
    /// </summary>
    public class StreamPrefetch
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public StreamPrefetch()
        {
        }
    }

    /// <summary>
    /// Logs information about video frame flow (audio/video decoding and rendering).
    /// </summary>
    public class PipelineFlow
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public PipelineFlow()
        {
        }
    }
    
    /// <summary>
    /// Logs information about burning operations.
    /// </summary>
    public class UserBurning
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public UserBurning()
        {
        }
    }

    /// <summary>
    /// Logs information about file conversion operations.
    /// </summary>
    public class FileConversion
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public FileConversion()
        {
        }
    }

    #endregion
}
