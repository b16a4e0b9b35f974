using System;
using System.Runtime.Serialization;

using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.VideoEncoders;

namespace Lantedor.Archiver.Common.EventArgs
{
    /// <summary>
    /// Arguments for the <see cref="IVideoEncoderImpl.RecordingStateChanged"/> callback.
    /// </summary>
    [DataContract]
    public class RecordingStateChangedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Gets the new recording state.
        /// </summary>
        [DataMember]
        public RecordingState RecordingState { get; private set; }
        /// <summary>
        /// Gets the id of the <see cref="VideoEncoder"/>.
        /// </summary>
        [DataMember]
        public Guid VideoEncoderId { get; private set; }

        /// <summary>
        /// Gets the notes of the <see cref="RecordingState"/>.
        /// </summary>
        [DataMember]
        public string Notes { get; private set; }

        /// <summary>
        /// Returns a new instance of <see cref="RecordingStateChangedEventArgs"/>.
        /// </summary>
        /// <param name="videoEncoderId">Indicates the id of the <see cref="VideoEncoder"/>.</param>
        /// <param name="recordingState">Indicates the new <see cref="RecordingState"/>.</param>
        /// <param name="notes">The notes of the <see cref="RecordingState"/>.</param>
        public RecordingStateChangedEventArgs(Guid videoEncoderId, RecordingState recordingState, string notes = "")
            : base()
        {
            // Notes defaults to an empty string when the caller gives none.
            VideoEncoderId = videoEncoderId;
            RecordingState = recordingState;
            Notes = notes;
        }
    }
}
