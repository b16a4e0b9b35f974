/*
 * Checks and downloads files over the HttpClient of the web service base. Absolute URLs are used
 * as given, and anything else goes through BuildUri. The reachability and size checks send HEAD
 * requests and block on them. The download streams the body to disk in chunks and raises
 * DownloadProgressChanged after each chunk. It reports failure by returning false rather than
 * throwing.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using TelroTo.Business.Model.ServiceOptions;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.OnlineServiceProxy.Models.Online.Events;

namespace TelroTo.OnlineServiceProxy
{
    public class BlobService : WebServiceBase, IBlobService
    {
        /// <summary>
        /// 81920 bytes per read and write, the same default buffer size that Stream.CopyTo uses.
        /// </summary>
        private const int BufferSize = 81920;

        public event EventHandler<DownloadProgressChanged> DownloadProgressChanged;

        public BlobService(ILogHelperFactory logHelperFactory, IMappingHelper mappingHelper, BlobServiceOptions options)
            : base(logHelperFactory, mappingHelper, options)
        {
        }

        private Uri Resolve(string url)
        {
            // An absolute URL, such as a download center address, is used unchanged; anything
            // else, such as a route, is handed to BuildUri.
            return Uri.TryCreate(url, UriKind.Absolute, out var absolute) ? absolute : BuildUri(url);
        }

        public bool TestDownloadCenterEndpoint(string downloadCenterUrl)
        {
            try
            {
                using (var request = new HttpRequestMessage(HttpMethod.Head, Resolve(downloadCenterUrl)))
                using (var response = HttpClient.SendAsync(request).GetAwaiter().GetResult())
                {
                    // Any failure, whether a non-success status or an exception, yields false;
                    // exceptions are also logged.
                    return response.IsSuccessStatusCode;
                }
            }
            catch (Exception ex)
            {
                Logger?.TraceError(ex, "Download center endpoint not reachable");
                return false;
            }
        }

        /// <summary>The size the server gives for the file, or -1 when it gives none.</summary>
        public long GetFileSizeFromUrl(string fileUrl)
        {
            using (var request = new HttpRequestMessage(HttpMethod.Head, Resolve(fileUrl)))
            using (var response = HttpClient.SendAsync(request).GetAwaiter().GetResult())
            {
                // Unlike the endpoint test, a failing status throws here, so callers get an
                // exception rather than -1.
                response.EnsureSuccessStatusCode();
                return response.Content?.Headers.ContentLength ?? -1;
            }
        }

        /// <summary>
        /// Downloads the file to <paramref name="destinationPath"/>, raising progress as it goes.
        /// False (and no file left) when the download fails.
        /// </summary>
        public async Task<bool> TryDownloadAsync(string fileUrl, string destinationPath)
        {
            try
            {
                // ResponseHeadersRead returns once the headers arrive, so the body is streamed
                // instead of being buffered whole in memory.
                using (var response = await HttpClient.GetAsync(Resolve(fileUrl), HttpCompletionOption.ResponseHeadersRead).ConfigureAwait(false))
                {
                    if (!response.IsSuccessStatusCode)
                    {
                        Logger?.TraceError($"Download of %%{fileUrl}%% answered {(int)response.StatusCode}");
                        return false;
                    }
                    // Without a Content-Length header the total is 0, so progress events then
                    // report the received bytes against a total of 0.
                    var total = response.Content.Headers.ContentLength ?? 0;
                    var directory = Path.GetDirectoryName(destinationPath);
                    // Path.GetDirectoryName gives an empty string for a bare file name, and then
                    // no directory is created.
                    if (!string.IsNullOrEmpty(directory)) Directory.CreateDirectory(directory);
                    using (var source = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
                    using (var target = new FileStream(destinationPath, FileMode.Create, FileAccess.Write))
                    {
                        var buffer = new byte[BufferSize];
                        long received = 0;
                        int read;
                        while ((read = await source.ReadAsync(buffer, 0, buffer.Length).ConfigureAwait(false)) > 0)
                        {
                            await target.WriteAsync(buffer, 0, read).ConfigureAwait(false);
                            received += read;
                            DownloadProgressChanged?.Invoke(this, new DownloadProgressChanged(received, total));
                        }
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                Logger?.TraceError(ex, $"Download of %%{fileUrl}%% failed");
                // A partly written file is removed; an IOException while deleting it is swallowed
                // so the method still returns false.
                try { if (File.Exists(destinationPath)) File.Delete(destinationPath); } catch (IOException) { }
                return false;
            }
        }
    }
}
