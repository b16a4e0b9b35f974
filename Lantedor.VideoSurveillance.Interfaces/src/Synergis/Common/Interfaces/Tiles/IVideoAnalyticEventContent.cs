using System.Windows.Media;

namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    /// <summary>
    /// Represents a content composed with live videos from cameras and metadata
    /// </summary>
    public interface IVideoAnalyticEventContent : IEventContent, ISourceContent
    {
        /// <summary>
        /// Gets the event snapshot.
        /// </summary>
        ImageSource Snapshot { get; set; }
    }
}
