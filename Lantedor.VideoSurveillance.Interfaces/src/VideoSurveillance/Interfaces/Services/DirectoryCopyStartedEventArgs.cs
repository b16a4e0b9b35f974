using System;

namespace Lantedor.VideoSurveillance.Interfaces.Services
{
    /// <summary>
    /// Derived (from EventArgs) class that carries information about a sequence which started its exportation.
    /// </summary>
    public sealed class DirectoryCopyStartedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the input directory path
        /// </summary>
        public string InputDirectoryPath { get; }

        /// <summary>
        /// Gets the output directory path
        /// </summary>
        public string OutputDirectoryPath { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DirectoryCopyStartedEventArgs" /> class.
        /// </summary>
        /// <param name="inputDirectoryPath">Path to the directory being copied.</param>
        /// <param name="outputDirectoryPath">Path to the output directory.</param>
        public DirectoryCopyStartedEventArgs(string inputDirectoryPath, string outputDirectoryPath)
        {
            // Both paths are stored as given, with no check that they exist or differ.
            InputDirectoryPath = inputDirectoryPath;
            OutputDirectoryPath = outputDirectoryPath;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DirectoryCopyStartedEventArgs" /> class.
        /// </summary>
        /// <param name="args">Another <see cref="DirectoryCopyStartedEventArgs"/> instance.</param>
        public DirectoryCopyStartedEventArgs(DirectoryCopyStartedEventArgs args)
            : this(args.InputDirectoryPath, args.OutputDirectoryPath)
        {
        }
    }
}
