using System;

namespace Lantedor.VideoSurveillance.Interfaces.Services
{
    /// <summary>
    /// Derived (from EventArgs) class that carries out data metrics for a
    /// video file/archive decryption.
    /// </summary>
    public sealed class DecryptionStatisticsReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the decryption percentage complete.
        /// </summary>
        /// <value>
        /// The decryption percentage complete.
        /// </value>
        public double DecryptionPercentComplete { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DecryptionStatisticsReceivedEventArgs" /> class.
        /// </summary>
        /// <param name="args">Another <see cref="DecryptionStatisticsReceivedEventArgs"/> instance.</param>
        public DecryptionStatisticsReceivedEventArgs(DecryptionStatisticsReceivedEventArgs args)
            : this(args.DecryptionPercentComplete)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DecryptionStatisticsReceivedEventArgs" /> class.
        /// </summary>
        /// <param name="percentComplete">The File decryption percent complete.</param>
        public DecryptionStatisticsReceivedEventArgs(double percentComplete)
        {
            // Stored as given. Nothing limits the value to the range 0 to 100.
            DecryptionPercentComplete = percentComplete;
        }
    }
}
