using System;

namespace Lantedor.VideoSurveillance.Interfaces.Services
{
    /// <summary>
    /// Derived (from EventArgs) class that carries information about a sequence which started its exportation.
    /// </summary>
    public sealed class VideoExportStartedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the index of the export item.
        /// </summary>
        /// <value>The index of the export item.</value>
        public int ExportIndex { get; }

        /// <summary>
        /// Gets the file path.
        /// </summary>
        /// <value>The file path.</value>
        public string FilePath { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoExportStartedEventArgs" /> class.
        /// </summary>
        /// <param name="eportIndex">Index of the export item.</param>
        /// <param name="filePath">Export file path.</param>
        public VideoExportStartedEventArgs(int eportIndex, string filePath)
        {
            // The parameter spelled eportIndex is stored as ExportIndex.
            ExportIndex = eportIndex;
            FilePath = filePath;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoExportStartedEventArgs" /> class.
        /// </summary>
        /// <param name="args">Another <see cref="VideoExportStartedEventArgs"/> instance.</param>
        public VideoExportStartedEventArgs(VideoExportStartedEventArgs args)
            : this(args.ExportIndex, args.FilePath)
        {
        }
    }
}
