using System;

namespace Lantedor.VideoSurveillance.Interfaces.Services
{
    /// <summary>
    /// Represents arguments for exported files
    /// </summary>
    public sealed class EncryptionStatisticsReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// Encryption progression
        /// </summary>
        public double EncryptionPercentComplete { get; private set; }

        /// <summary>
        /// Identifier
        /// </summary>
        /// <description>
        /// Identifier local to a series.
        /// </description>
        public int Index { get; set; }

        /// <summary>
        /// Used to determine in which context this event was fired
        /// </summary>
        /// <description>
        /// This allows client to know in which step we are. Example: Extracting, Labeling (for exporter) or Conversion ... (for converter)
        /// </description>
        public string Context { get; set; }

        /// <summary>
        /// Copies index, progress and context from another instance; a null argument throws before
        /// any field is set.
        /// </summary>
        public EncryptionStatisticsReceivedEventArgs(EncryptionStatisticsReceivedEventArgs args) : this(args.Index, args.EncryptionPercentComplete, args.Context) { }

        /// <summary>
        /// Progress is stored as given, with no clamping to a 0 to 100 range.
        /// </summary>
        public EncryptionStatisticsReceivedEventArgs(int index, double percentComplete, string context)
        {
            Index = index;
            EncryptionPercentComplete = percentComplete;
            Context = context;
        }

        /// <summary>
        /// Context defaults to an empty string, never null.
        /// </summary>
        public EncryptionStatisticsReceivedEventArgs(int index, double percentComplete) : this(index, percentComplete, string.Empty) { }

        /// <summary>
        /// An index of -1 marks progress that belongs to no item of a series.
        /// </summary>
        public EncryptionStatisticsReceivedEventArgs(double percentComplete) : this(-1, percentComplete, string.Empty) { }
    }
}
