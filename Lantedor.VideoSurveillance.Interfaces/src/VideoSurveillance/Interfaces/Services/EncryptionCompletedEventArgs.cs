using System;

namespace Lantedor.VideoSurveillance.Interfaces.Services
{
    /// <summary>
    /// Derived (from EventArgs) class that carries information about an encryption which completed.
    /// </summary>
    public sealed class EncryptionCompletedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the video file or archive path.
        /// </summary>
        /// <value>
        /// The video file or archive path.
        /// </value>
        public string FilePath { get; }

        /// <summary>
        /// Gets the video file index.
        /// </summary>
        /// <value>
        /// The index.
        /// </value>
        public int Index { get; set; }

        /// <summary>
        /// Gets the video status.
        /// e.g. Success, FileNotFound, EncryptedFile, etc.
        /// </summary>
        /// <value>
        /// The status.
        /// </value>
        public VideoEncryptionStatus Status { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="EncryptionCompletedEventArgs" /> class.
        /// </summary>
        /// <param name="args">Another <see cref="EncryptionCompletedEventArgs"/> instance.</param>
        public EncryptionCompletedEventArgs(EncryptionCompletedEventArgs args)
            : this(args.Index, args.FilePath, args.Status)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EncryptionCompletedEventArgs" /> class.
        /// </summary>
        /// <param name="filePath">The video file or archive path.</param>
        /// <param name="status">The video file status (i.e. Success, FileNotFound, EncryptedFile, ...)</param>
        public EncryptionCompletedEventArgs(string filePath, VideoEncryptionStatus status)
            : this(-1, filePath, status)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EncryptionCompletedEventArgs" /> class.
        /// </summary>
        /// <param name="index">The video file/archive index.</param>
        /// <param name="filePath">The video file or archive path.</param>
        /// <param name="status">The video file status (i.e. Success, FileNotFound, EncryptedFile, ...)</param>
        public EncryptionCompletedEventArgs(int index, string filePath, VideoEncryptionStatus status)
        {
            // The path-only overload gives an index of -1. The copy constructor keeps the source's
            // Index, which may have been changed since, because Index has a setter.
            Index = index;
            FilePath = filePath;
            Status = status;
        }
    }
}
