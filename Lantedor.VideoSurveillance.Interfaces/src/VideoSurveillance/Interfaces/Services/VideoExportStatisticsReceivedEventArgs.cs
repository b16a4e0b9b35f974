using System;

namespace Lantedor.VideoSurveillance.Interfaces.Services
{
    /// <summary>
    /// Derived (from EventArgs) class that carries out data metrics of an instance of an export.
    /// These fields are filled individually in the implementation of Export.
    /// </summary>
    public sealed class VideoExportStatisticsReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the export bit rate in kbps.
        /// </summary>
        /// <value>The bit rate in kbps.</value>
        public double BitRate { get; }

        /// <summary>
        /// Gets the export index.
        /// </summary>
        /// <value>The export index.</value>
        public int ExportIndex { get; }

        /// <summary>
        /// Gets the export percentage complete.
        /// </summary>
        /// <value>The export percentage complete.</value>
        public double ExportPercentComplete { get; }

        /// <summary>
        /// Gets the export frame rate in fps.
        /// </summary>
        /// <value>The frame rate in fps.</value>
        public double FrameRate { get; }

        /// <summary>
        /// Gets the total bytes transferred.
        /// </summary>
        /// <value>The total bytes transferred.</value>
        public long TotalBytesTransferred { get; }

        /// <summary>
        /// Gets or sets the export context.
        /// </summary>
        /// <value>The export context.</value>
        public string Context { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoExportStatisticsReceivedEventArgs" /> class.
        /// </summary>
        /// <param name="exportIndex">Index of the export item.</param>
        /// <param name="bitRate">Export bit rate in kbps.</param>
        /// <param name="percentComplete">The File export percent complete.</param>
        /// <param name="frameRate">Export frame rate in fps.</param>
        /// <param name="totalBytesTransferred">The total bytes transfered.</param>
        /// <param name="context">The export context.</param>
        public VideoExportStatisticsReceivedEventArgs(int exportIndex, double bitRate, double percentComplete, double frameRate,
            long totalBytesTransferred, string context)
        {
            // BitRate is in kbps, while TotalBytesTransferred is in bytes. These units differ from
            // TransferState.Bitrate, which is in bytes per second.
            ExportIndex = exportIndex;
            BitRate = bitRate;
            ExportPercentComplete = percentComplete;
            FrameRate = frameRate;
            TotalBytesTransferred = totalBytesTransferred;
            // Context is kept as given here. The five-argument form passes an empty string, and
            // the copy constructor carries the source's Context across.
            Context = context;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoExportStatisticsReceivedEventArgs" /> class.
        /// </summary>
        /// <param name="eportIndex">Index of the export item.</param>
        /// <param name="bitRate">Export bit rate in kbps.</param>
        /// <param name="percentComplete">The File export percent complete.</param>
        /// <param name="frameRate">Export frame rate in fps.</param>
        /// <param name="totalBytesTransfered">The total bytes transfered.</param>
        public VideoExportStatisticsReceivedEventArgs(int eportIndex, double bitRate, double percentComplete, double frameRate, long totalBytesTransfered)
            : this(eportIndex, bitRate, percentComplete, frameRate, totalBytesTransfered, string.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoExportStatisticsReceivedEventArgs" /> class.
        /// </summary>
        /// <param name="args">Another <see cref="VideoExportStatisticsReceivedEventArgs"/> instance.</param>
        public VideoExportStatisticsReceivedEventArgs(VideoExportStatisticsReceivedEventArgs args)
            : this(args.ExportIndex, args.BitRate, args.ExportPercentComplete, args.FrameRate, args.TotalBytesTransferred, args.Context)
        {
        }
    }
}
