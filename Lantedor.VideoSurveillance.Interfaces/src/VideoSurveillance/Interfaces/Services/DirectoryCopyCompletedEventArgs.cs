using System;

using Lantedor.Synergis.Common.Interfaces.Services;

namespace Lantedor.VideoSurveillance.Interfaces.Services
{
    /// <summary>
    /// Derived (from <see cref="ExportCompletedEventArgs" />) class that carries information about a sequence which completed exportation.
    /// </summary>
    public sealed class DirectoryCopyCompletedEventArgs : ExportCompletedEventArgs
    {
        /// <summary>
        /// Gets the error description.
        /// </summary>
        /// <value>The error description.</value>
        public string ErrorDescription { get; }

        /// <summary>
        /// The amount of time taken for the export.
        /// </summary>
        public TimeSpan CopyDuration { get; }

        /// <summary>
        /// Gets the export state.
        /// </summary>
        /// <value>The state.</value>
        public DirectoryCopyState State { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DirectoryCopyCompletedEventArgs" /> class.
        /// </summary>
        /// <param name="exportTimeSpan">The amount of time the export took.</param>
        /// <param name="filePath">The file path to the exported file.</param>
        /// <param name="state">The export state.</param>
        /// <param name="errorDescription">Description of the error.</param>
        public DirectoryCopyCompletedEventArgs(TimeSpan exportTimeSpan, string filePath, DirectoryCopyState state, string errorDescription)
            : base(filePath)
        {
            // CopyDuration and State are fixed, and the base class holds the path. The constructor
            // without a description passes an empty string for ErrorDescription.
            CopyDuration = exportTimeSpan;
            State = state;
            ErrorDescription = errorDescription;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DirectoryCopyCompletedEventArgs" /> class.
        /// </summary>
        /// <param name="exportTimeSpan">The amount of time the export took.</param>
        /// <param name="filePath">The file path to the exported file.</param>
        /// <param name="state">The export state.</param>        
        public DirectoryCopyCompletedEventArgs(TimeSpan exportTimeSpan, string filePath, DirectoryCopyState state)
            : this(exportTimeSpan, filePath, state, string.Empty)
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="DirectoryCopyCompletedEventArgs" /> class.
        /// </summary>
        /// <param name="args">Another <see cref="DirectoryCopyCompletedEventArgs"/> instance.</param>
        public DirectoryCopyCompletedEventArgs(DirectoryCopyCompletedEventArgs args)
            : this(args.CopyDuration, args.FilePath, args.State, args.ErrorDescription)
        {
        }
    }
}
