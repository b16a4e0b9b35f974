using Lantedor.ServiceModel;
using Lantedor.Sdk.Media.Export;
using System;

namespace Lantedor.Sdk.Media.Extension.Export
{
    /// <summary>
    /// Implements a base interface to create an export extension.
    /// </summary>
    public interface IExportExtension : IMediaExtension, IDisposable
    {
        /// <summary>
        /// Raised when a new file is exported.
        /// </summary>
        event EventHandler<ExportStartedEventArgs> ExportingNewFile;

        /// <summary>
        /// Raised when statistics related to the export (bit rate, frame rate, etc.) are available.
        /// </summary>
        event EventHandler<ExportStatisticsEventArgs> StatisticsReceived;

        /// <summary>
        /// Initializes the export extension.
        /// </summary>
        /// <param name="streamId">Unique stream identifier using an URL format</param>
        /// <param name="engine">Export SDK engine.</param>
        /// <param name="networkAdapterBinding">The desired network adapter</param>
        void Initialize(string streamId, IEngine engine, string networkAdapterBinding);

        /// <summary>
        /// Initializes the asynchronous export operation.
        /// </summary>
        /// <param name="parameters">Export parameters.</param>
        /// <param name="callback">Callback to invoke when the export is complete.</param>
        /// <param name="state">User-provided object that distinguishes this export operation from other export operations.</param>
        /// <returns>An <see cref="IAsyncResult"/> that represents the asynchronous export operation, which could still be pending.</returns>
        [BeginAsynchronousMethod("export")]
        IAsyncResult BeginExport(ExportParameters parameters, AsyncCallback callback, object state);

        /// <summary>
        /// This function blocks until the asynchronous start export request has finished.
        /// </summary>
        /// <param name="asyncResult">The pending asynchronous request.</param>
        /// <returns>True if the export was successful</returns>
        [EndAsynchronousMethod("export")]
        bool EndExport(IAsyncResult asyncResult);

        /// <summary>
        /// Cancels the export operation.
        /// </summary>
        /// <param name="deleteExportedFiles">Either if the exported files should also be deleted or not.</param>
        void CancelExport(bool deleteExportedFiles);

        /// <summary>
        /// Gets the export rules specific to the specified format.
        /// </summary>
        /// <param name="format">The export format.</param>
        /// <returns>The new export rules the export extension imposes</returns>
        ExportRule GetExportRules(ExportFormat format);
    }
}
