using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    /// <summary>
    /// Describes the tile cotent that contains still frame
    /// </summary>
    public interface IStillFrameContent : ITileContent, IEntityContent
    {
        /// <summary>
        /// Gets the time at which the alarm was raised
        /// </summary>
        DateTime AlarmTime { get; }

        /// <summary>
        /// Gets the content name.
        /// </summary>
        /// <remarks>
        /// The name of the content is used to indetify the content
        /// when a video tile is double-clicked for replacing the 
        ///  still frame with the live stream.
        /// </remarks>
        string Name { get; }

        /// <summary>
        /// Original Time of the event.
        /// </summary>
        List<DateTime> OriginalTimes { get; }

        /// <summary>
        /// Durations of the alarm (ms or frame)
        /// </summary>
        List<int> Durations { get; }

        /// <summary>
        /// Still frame images
        /// </summary>
        List<ImageSource> Images { get; }

        /// <summary>
        /// Time of snapshots
        /// </summary>
        List<DateTime> ImageTimes { get; }

        /// <summary>
        /// List reresenting the index of the snapshots.
        /// For PlayNotify, we want to keep the index to know when to remove the last snapshot because the
        /// image list can have been shifted if the ImageQueue is enabled.
        /// </summary>
        List<int> ImageIndices { get; }
    }
}
