namespace Lantedor.VideoSurveillance.Interfaces.Services
{
    /// <summary>
    /// Represents a delegate for the BackupResults event.
    /// </summary>
    public delegate void BackupResultsEventHandler(object sender, BackupResultsEventArgs e);

    /// <summary>
    /// Raised for both detail-level and group-level transfer state changes in
    /// IArchiveTransferService.
    /// </summary>
    public delegate void TransferStateEventHandler(object sender, TransferStateEventArgs e);
    /// <summary>
    /// Raised when a transfer group disappears, for example after its camera or role is deleted.
    /// </summary>
    public delegate void TransferRemovedEventHandler(object sender, TransferRemovedEventArgs e);
}
