using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Interfaces.Incident;

namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    /// <summary>
    /// Describes the tile content that allows sequential playback
    /// </summary>
    public interface ISequentialPlaybackContent :ITileContent
    {
        /// <summary>
        /// Incident Attached Data
        /// </summary>
        List<IncidentDataEntry> AttachedData { get; }

        /// <summary>
        /// Current sequence
        /// </summary>
        int CurrentSequence { get; }

        /// <summary>
        /// Video time
        /// </summary>
        DateTime VideoTime { get; }

        /// <summary>
        /// Indicates if the footage ended
        /// </summary>
        bool EndReached { get; }

        /// <summary>
        /// Video time changed notification
        /// </summary>
        event EventHandler VideoTimeChanged;

        /// <summary>
        /// Get the parent tile content (or null if parent)
        /// </summary>
        ITileContentGroup ParentContent { get; set; }

        /// <summary>
        /// Play the next sequence
        /// </summary>
        void NextSequence();

        /// <summary>
        /// Play the previous sequence
        /// </summary>
        void PreviousSequence();

        /// <summary>
        /// Starts the seeking
        /// Notifies the sequential playback that the seek started, helping viewers that are not
        /// aware of the seek to apply different logic 
        /// </summary>
        void BeginSeek();

        /// <summary>
        /// Ends the seeking
        /// </summary>
        /// <param name="position">The position.</param>
        /// <param name="seekTime">The seek time.</param>
        void EndSeek(int position, DateTime seekTime);

        /// <summary>
        /// Loads the sequence.
        /// </summary>
        /// <param name="position">The position.</param>
        void LoadSequence(int position);

        /// <summary>
        /// Restart all sequences without the previous scan calculation.
        /// </summary>
        void RestartSequences();
    }
}
