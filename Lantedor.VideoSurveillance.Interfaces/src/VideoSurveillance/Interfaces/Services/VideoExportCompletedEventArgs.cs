using Lantedor.Synergis.Common.Interfaces.Export;
using Lantedor.Synergis.Common.Interfaces.Services;

namespace Lantedor.VideoSurveillance.Interfaces.Services
{
    /// <summary>
    /// Derived (from <see cref="ExportCompletedEventArgs" />) class that carries information about a sequence which completed exportation.
    /// </summary>
    public sealed class VideoExportCompletedEventArgs : ExportCompletedEventArgs
    {
        /// <summary>
        /// Gets the error description.
        /// </summary>
        /// <value>The error description.</value>
        public string ErrorDescription { get; }

        /// <summary>
        /// Gets the video export model that was used to export the sequence.
        /// </summary>
        /// <value>The video export model.</value>
        public IVideoExportSequence Sequence { get; }

        /// <summary>
        /// Gets the export state.
        /// </summary>
        /// <value>The state.</value>
        public VideoExportState State { get; }

        /// <summary>
        /// Gets or sets the export context.
        /// </summary>
        /// <value>The export context.</value>
        public string SequenceContext { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoExportCompletedEventArgs" /> class.
        /// </summary>
        /// <param name="sequence">The sequence that was exported.</param>
        /// <param name="filePath">The file path to the exported file.</param>
        /// <param name="state">The export state.</param>
        /// <param name="errorDescription">Description of the error.</param>
        /// <param name="context">The exportation context if applicable.</param>
        public VideoExportCompletedEventArgs(IVideoExportSequence sequence, string filePath, VideoExportState state, string errorDescription, string context)
            : base(filePath)
        {
            // SequenceContext is the only member with a setter, so it can still be changed after
            // construction.
            Sequence = sequence;
            State = state;
            ErrorDescription = errorDescription;
            // The shorter constructors pass an empty string, so only a caller of this form can
            // make SequenceContext null.
            SequenceContext = context;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoExportCompletedEventArgs" /> class.
        /// </summary>
        /// <param name="sequence">The sequence that was exported.</param>
        /// <param name="filePath">The file path to the exported file.</param>
        /// <param name="state">The export state.</param>
        /// <param name="errorDescription">Description of the error.</param>
        public VideoExportCompletedEventArgs(IVideoExportSequence sequence, string filePath, VideoExportState state, string errorDescription)
            : this(sequence, filePath, state, errorDescription, string.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoExportCompletedEventArgs" /> class.
        /// </summary>
        /// <param name="sequence">The sequence that was exported.</param>
        /// <param name="filePath">The file path to the exported file.</param>
        /// <param name="state">The export state.</param>
        public VideoExportCompletedEventArgs(IVideoExportSequence sequence, string filePath, VideoExportState state)
            : this(sequence, filePath, state, string.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoExportCompletedEventArgs" /> class.
        /// </summary>
        /// <param name="args">Another <see cref="VideoExportCompletedEventArgs"/> instance.</param>
        public VideoExportCompletedEventArgs(VideoExportCompletedEventArgs args)
            : this(args.Sequence, args.FilePath, args.State, args.ErrorDescription, args.SequenceContext)
        {
        }
    }
}
