using System;
using System.Threading.Tasks;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Events;
using TelroTo.Common;

namespace TelroTo.Business.Helpers
{
    /// <summary>
    /// The interface for the BITS transfer.
    /// </summary>
    public interface IBitsTransfer
    {
        /// <summary>
        /// The progress changed event.
        /// </summary>
        event EventHandler<DownloadProgressArgs> ProgressChanged;

        /// <summary>
        /// The transfer completed event.
        /// </summary>
        event EventHandler TransferCompleted;

        /// <summary>
        /// Gets the name of the update service transfer.
        /// </summary>
        /// <value>
        /// The name of the update service transfer.
        /// </value>
        string UpdateServiceTransferName { get; }

        /// <summary>
        /// Cancels this instance.
        /// </summary>
        /// <returns>True if the cancellation was successful.</returns>
        bool Cancel();

        /// <summary>
        /// Gets the current transfer state.
        /// </summary>
        /// <returns>
        /// The <see cref="TransferState" />.
        /// </returns>
        TransferState GetCurrentTransferState();

        /// <summary>
        /// Resumes the transfer.
        /// </summary>
        /// <returns>The transfer information.</returns>
        Task<TransferInfo> Resume();

        /// <summary>
        /// Starts a download.
        /// </summary>
        /// <param name="priority">The priority.</param>
        /// <param name="source">The source.</param>
        /// <param name="destination">The destination.</param>
        /// <returns>The transfer information.</returns>
        Task<TransferInfo> Start(BitsPriority priority, string source, string destination);

        /// <summary>
        /// Suspends the transfer.
        /// </summary>
        /// <returns>True if the suspend operation was successful.</returns>
        bool Suspend();
    }
}
