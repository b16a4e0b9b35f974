using System;

namespace Lantedor.VideoSurveillance.Interfaces.Services
{
    /// <summary>
    /// Derived (from EventArgs) class that carries out data metrics of an instance of an export.
    /// These fields are filled individually in the implementation of Export.
    /// </summary>
    public sealed class ConversionStatisticsReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the conversion percentage complete.
        /// </summary>
        /// <value>
        /// The conversion percentage complete.
        /// </value>
        public double ConversionPercentComplete { get; }

        /// <summary>
        /// Gets the export index.
        /// </summary>
        /// <value>The export index.</value>
        public int ExportIndex { get; }

        /// <summary>
        /// Gets or sets the conversion context.
        /// </summary>
        /// <value>The export context.</value>
        public string Context { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConversionStatisticsReceivedEventArgs" /> class.
        /// </summary>
        /// <param name="exportIndex">Index of the export item.</param>
        /// <param name="percentComplete">The File conversion percent complete.</param>
        /// <param name="context">The conversion context.</param>
        public ConversionStatisticsReceivedEventArgs(int exportIndex, double percentComplete, string context)
        {
            // The percentage is stored without clamping. Context can still be changed after
            // construction, since only it has a setter.
            ExportIndex = exportIndex;
            ConversionPercentComplete = percentComplete;
            // Context may be null if a caller passes null. The two-argument form uses an empty
            // string instead.
            Context = context;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConversionStatisticsReceivedEventArgs" /> class.
        /// </summary>
        /// <param name="exportIndex">Index of the export item.</param>
        /// <param name="percentComplete">The File conversion percent complete.</param>
        public ConversionStatisticsReceivedEventArgs(int exportIndex, double percentComplete)
            : this(exportIndex, percentComplete, string.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConversionStatisticsReceivedEventArgs" /> class.
        /// </summary>
        /// <param name="args">Another <see cref="ConversionStatisticsReceivedEventArgs"/> instance.</param>
        public ConversionStatisticsReceivedEventArgs(ConversionStatisticsReceivedEventArgs args)
            : this(args.ExportIndex, args.ConversionPercentComplete, args.Context)
        {
        }
    }
}
