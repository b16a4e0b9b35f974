using System;

namespace Lantedor.VideoSurveillance.Interfaces.Services
{
    /// <summary>
    /// Derived (from EventArgs) class that carries information about a decryption which completed.
    /// </summary>
    public sealed class DecryptionCompletedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the video file or archive path.
        /// </summary>
        /// <value>
        /// The video file or archive path.
        /// </value>
        public string FilePath { get; }

        /// <summary>
        /// Gets the video status.
        /// e.g. Success, FileNotFound, InvalidCodec, etc.
        /// </summary>
        /// <value>
        /// The status.
        /// </value>
        public VideoEncryptionStatus Status { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DecryptionCompletedEventArgs" /> class.
        /// </summary>
        /// <param name="args">Another <see cref="DecryptionCompletedEventArgs"/> instance.</param>
        public DecryptionCompletedEventArgs(DecryptionCompletedEventArgs args)
            : this(args.FilePath, args.Status)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DecryptionCompletedEventArgs" /> class.
        /// </summary>
        /// <param name="filePath">The video file or archive path.</param>
        /// <param name="status">The video file status (i.e. Success, FileNotFound, InvalidCodec, ...)</param>
        public DecryptionCompletedEventArgs(string filePath, VideoEncryptionStatus status)
        {
            // The copy constructor forwards through this one, so the path and status are the only
            // state carried across.
            FilePath = filePath;
            Status = status;
        }
    }
}
