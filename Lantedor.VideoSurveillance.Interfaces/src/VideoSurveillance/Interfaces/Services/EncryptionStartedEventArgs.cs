using System;

namespace Lantedor.VideoSurveillance.Interfaces.Services
{
    /// <summary>
    /// Derived (from EventArgs) class that carries information about an encryption which started.
    /// </summary>
    public sealed class EncryptionStartedEventArgs : EventArgs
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
        /// Initializes a new instance of the <see cref="EncryptionStartedEventArgs" /> class.
        /// </summary>
        /// <param name="args">Another <see cref="EncryptionStartedEventArgs"/> instance.</param>
        public EncryptionStartedEventArgs(EncryptionStartedEventArgs args)
            : this(args.Index, args.FilePath)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EncryptionStartedEventArgs" /> class.
        /// </summary>
        /// <param name="index">The video file/archive index.</param>
        /// <param name="filePath">The video file or archive path.</param>
        public EncryptionStartedEventArgs(int index, string filePath)
        {
            // An index of -1 comes from the path-only constructor and means there is no list
            // position.
            Index = index;
            FilePath = filePath;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EncryptionStartedEventArgs" /> class.
        /// </summary>
        /// <param name="filePath">The video file or archive path.</param>
        public EncryptionStartedEventArgs(string filePath)
            : this(-1, filePath)
        {
        }

    }
}
