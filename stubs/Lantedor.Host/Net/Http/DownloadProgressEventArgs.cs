// Stand-in for the host platform's progress of a file download: bytes received, file size when the server gives it, and the percentage (Lantedor.Net.Http.DownloadProgressEventArgs).
using System;

namespace Lantedor.Net.Http
{
    public class DownloadProgressEventArgs : EventArgs
    {
        public DownloadProgressEventArgs(long? totalFileSize, long totalBytesDownloaded)
        {
            TotalFileSize = totalFileSize;
            TotalBytesDownloaded = totalBytesDownloaded;
        }
    
        public long? TotalFileSize { get; }
    
        public long TotalBytesDownloaded { get; }
    
        /// <summary>Percentage downloaded (two decimals), or null when the size is not known.</summary>
        public double? Progress => TotalFileSize.HasValue && TotalFileSize.Value > 0
            ? Math.Round((double)TotalBytesDownloaded / TotalFileSize.Value * 100, 2)
            : (double?)null;
    }
}
