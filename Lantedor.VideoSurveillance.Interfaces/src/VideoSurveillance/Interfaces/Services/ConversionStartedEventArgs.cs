using System;

namespace Lantedor.VideoSurveillance.Interfaces.Services
{
    /// <summary>
    /// Derived (from EventArgs) class that carries information about a conversion which started.
    /// </summary>
    public sealed class ConversionStartedEventArgs : EventArgs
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
        /// Initializes a new instance of the <see cref="ConversionStartedEventArgs" /> class.
        /// </summary>
        /// <param name="exportIndex">Index of the export item.</param>
        /// <param name="filePath">Export file path.</param>
        public ConversionStartedEventArgs(int exportIndex, string filePath)
        {
            // ExportIndex ties the start to the later statistics and completion events of the same
            // item.
            ExportIndex = exportIndex;
            FilePath = filePath;
        }

    }

}
