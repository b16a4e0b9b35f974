using System;

namespace Lantedor.VideoSurveillance.Interfaces.Services
{
    /// <summary>
    /// Derived (from EventArgs) class that carries out data metrics of an instance of an export.
    /// These fields are filled individually in the implementation of Export.
    /// </summary>
    public sealed class DirectoryCopyStatisticsReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the input file path
        /// </summary>
        public string InputFilePath { get; }

        /// <summary>
        /// Gets the output file path
        /// </summary>
        public string OutputFilePath { get; }

        /// <summary>
        /// Gets the export percentage complete.
        /// </summary>
        /// <value>The export percentage complete.</value>
        public double CopyPercentComplete { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DirectoryCopyStatisticsReceivedEventArgs" /> class.
        /// </summary>
        /// <param name="inputFilePath">Export input file path.</param>
        /// <param name="outputFilePath">Export output file path.</param>
        /// <param name="percentComplete">The File export percent complete.</param>
        public DirectoryCopyStatisticsReceivedEventArgs(string inputFilePath, string outputFilePath, double percentComplete)
        {
            // The percentage is for the single file named by the input and output paths, not for
            // the whole directory.
            InputFilePath = inputFilePath;
            OutputFilePath = outputFilePath;
            CopyPercentComplete = percentComplete;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DirectoryCopyStatisticsReceivedEventArgs" /> class.
        /// </summary>
        /// <param name="args">Another <see cref="DirectoryCopyStatisticsReceivedEventArgs"/> instance.</param>
        public DirectoryCopyStatisticsReceivedEventArgs(DirectoryCopyStatisticsReceivedEventArgs args)
            : this(args.InputFilePath, args.OutputFilePath, args.CopyPercentComplete)
        {
        }
    }
}
