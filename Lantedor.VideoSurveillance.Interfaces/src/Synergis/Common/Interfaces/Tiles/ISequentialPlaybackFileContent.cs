using Lantedor.Platform.Interfaces.Video;

namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    /// <summary>
    /// Represents the contents of a tile that holds sequential information fetched from a file
    /// </summary>
    public interface ISequentialPlaybackFileContent
    {
        /// <summary>
        /// Gets or sets the video file which stores the sequence
        /// </summary>
        IVideoFile VideoFile { get; set; }
    }
}
