using System;

namespace Lantedor.VideoSurveillance.Interfaces.Services
{
    /// <summary>
    /// Derived (from EventArgs) class that carries information about a decryption which started.
    /// </summary>
    public sealed class DecryptionStartedEventArgs : EventArgs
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
        /// Initializes a new instance of the <see cref="DecryptionStartedEventArgs" /> class.
        /// </summary>
        /// <param name="args">Another <see cref="DecryptionStartedEventArgs"/> instance.</param>
        public DecryptionStartedEventArgs(DecryptionStartedEventArgs args)
            : this(args.Index, args.FilePath)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DecryptionStartedEventArgs" /> class.
        /// </summary>
        /// <param name="index">The video file/archive index.</param>
        /// <param name="filePath">The video file or archive path.</param>
        public DecryptionStartedEventArgs(int index, string filePath)
        {
            // Index has a setter, unlike FilePath, so a handler may renumber the item.
            Index = index;
            // The path-only constructor passes -1 as the index, marking an item that has no
            // position in a list.
            FilePath = filePath;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DecryptionStartedEventArgs" /> class.
        /// </summary>
        /// <param name="filePath">The video file or archive path.</param>
        public DecryptionStartedEventArgs(string filePath)
            : this(-1, filePath)
        {
        }

    }
}
