using System;

namespace TelroTo.OnlineServiceProxy.Models.Online.Events
{
    /// <summary>Progress of a file download: bytes received so far and the file's size.</summary>
    public class DownloadProgressChanged : EventArgs
    {
        public long BytesDownloaded { get; }
        public long BytesToDownload { get; }

        public DownloadProgressChanged(long bytesDownloaded, long bytesToDownload)
        {
            BytesDownloaded = bytesDownloaded;
            BytesToDownload = bytesToDownload;
        }
    }
}
