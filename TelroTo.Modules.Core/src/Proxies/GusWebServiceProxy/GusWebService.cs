/*
 * A GUS web service client with two calls. RequestUpload posts a JSON request to api/uploads and
 * reads back a FileUpload. SubmitFile sends a stream's bytes with PUT to a given path; its
 * response is checked and read as an UploadResult through the same ReadAsync as the JSON calls.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using TelroTo.Modules.Core.Proxies.GusWebServiceProxy.Models;
using TelroTo.Modules.Core.Proxies.Services;

namespace TelroTo.Modules.Core.Proxies.GusWebServiceProxy
{
    /// <summary>
    /// JSON client of the online GUS web service; uploads go as raw bytes with PUT.
    /// </summary>
    public class GusWebService : JsonServiceClient, IGusWebService
    {
        public GusWebService(Uri baseAddress, TimeSpan timeout)
            : base(baseAddress, timeout, false)
        {
        }

        public Task<FileUpload> RequestUpload(FileUploadRequest fileUploadRequest) =>
            SendAsync<FileUpload>(HttpMethod.Post, "api/uploads", fileUploadRequest);

        public async Task<UploadResult> SubmitFile(string path, Stream content)
        {
            // The leading slash is trimmed so the path resolves under the base address: with a
            // base ending in /gus/, a path "/u/1" would otherwise drop the /gus/ segment.
            // Disposing the request disposes its StreamContent, which also disposes the caller's
            // stream.
            using (var request = new HttpRequestMessage(HttpMethod.Put, path.TrimStart('/')) { Content = new StreamContent(content) })
            {
                request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
                using (var response = await Client.SendAsync(request).ConfigureAwait(false))
                {
                    return await ReadAsync<UploadResult>(response).ConfigureAwait(false);
                }
            }
        }
    }
}
