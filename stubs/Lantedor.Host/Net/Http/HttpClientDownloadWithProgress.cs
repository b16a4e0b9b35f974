// Stand-in for the host platform's file download over HTTP that reports its progress (Lantedor.Net.Http.HttpClientDownloadWithProgress).
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Net.Http
{
    public sealed class HttpClientDownloadWithProgress : IDisposable
    {
        private readonly string m_downloadUrl;
        private readonly string m_destinationFilePath;
        private readonly HttpClient m_httpClient = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
    
        public HttpClientDownloadWithProgress(string downloadUrl, string destinationFilePath)
        {
            m_downloadUrl = downloadUrl ?? throw new ArgumentNullException(nameof(downloadUrl));
            m_destinationFilePath = destinationFilePath ?? throw new ArgumentNullException(nameof(destinationFilePath));
        }
    
        public event EventHandler<DownloadProgressEventArgs> ProgressChanged;
    
        public async Task StartDownloadAsync(CancellationToken ct)
        {
            using (var response = await m_httpClient.GetAsync(m_downloadUrl, HttpCompletionOption.ResponseHeadersRead, ct).ConfigureAwait(false))
            {
                response.EnsureSuccessStatusCode();
                var totalFileSize = response.Content.Headers.ContentLength;
                using (var source = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
                using (var destination = new FileStream(m_destinationFilePath, FileMode.Create, FileAccess.Write, FileShare.None, 8192, true))
                {
                    var buffer = new byte[8192];
                    long totalBytesRead = 0;
                    int bytesRead;
                    while ((bytesRead = await source.ReadAsync(buffer, 0, buffer.Length, ct).ConfigureAwait(false)) > 0)
                    {
                        await destination.WriteAsync(buffer, 0, bytesRead, ct).ConfigureAwait(false);
                        totalBytesRead += bytesRead;
                        ProgressChanged?.Invoke(this, new DownloadProgressEventArgs(totalFileSize, totalBytesRead));
                    }
                }
            }
        }
    
        public void Dispose() => m_httpClient.Dispose();
    }
}
