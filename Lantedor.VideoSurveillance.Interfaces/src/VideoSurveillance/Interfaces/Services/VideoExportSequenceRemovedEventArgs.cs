using System;

using Lantedor.Synergis.Common.Interfaces.Export;

namespace Lantedor.VideoSurveillance.Interfaces.Services
{
    /// <summary>
    /// Arguments for the <see cref="IVideoExportService.VideoExportSequenceRemoved"/>
    /// </summary>
    public sealed class VideoExportSequenceRemovedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the sequence that was removed.
        /// </summary>
        /// <value>The sequence.</value>
        public IVideoExportSequence Sequence { get; }


        /// <summary>
        /// Initializes a new instance of the <see cref="VideoExportSequenceRemovedEventArgs" /> class.
        /// </summary>
        /// <param name="sequence">Removed sequence.</param>
        public VideoExportSequenceRemovedEventArgs(IVideoExportSequence sequence)
        {
            // The same sequence instance is kept, not a copy, so its members reflect that object's
            // current state.
            Sequence = sequence;
        }
    }
}
