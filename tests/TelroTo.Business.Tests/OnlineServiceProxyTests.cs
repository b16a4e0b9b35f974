/*
 * Drives the UpdateWebService and BlobService clients against a LocalHttpServer whose handler
 * answers in place of the online service. The handlers choose answers from the request path and
 * body, so each test checks both what the client sends and how it reads successes, refusals and
 * file downloads. Each client is built from the server's base address. The update client also gets
 * a CollectionPolicy header that must appear on its requests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Gpacks;
using TelroTo.Business.Model.ServiceOptions;
using TelroTo.Business.Model.Updates;
using TelroTo.OnlineServiceProxy;
using TelroTo.OnlineServiceProxy.Models.Online.Exceptions;
using Xunit;

namespace TelroTo.Business.Tests
{
    /// <summary>Update discovery and gpack download through the online service client, against a local stand-in of the service.</summary>
    public class OnlineServiceProxyTests
    {
        private static UpdateWebService Client(LocalHttpServer server)
            => new UpdateWebService(TestSupport.Logs, TestSupport.Mapping, new UpdateWebServiceOptions
            {
                BaseAddress = server.BaseAddress,
                Headers = new Dictionary<string, string> { { "CollectionPolicy", "On" } }
            }, null);

        [Fact]
        public void Gpacks_are_asked_for_by_id_and_read_from_the_answer()
        {
            // Only the gpack route answers 200, and only a body containing the JSON array [7,9]
            // gets the two gpacks. Any other body gets an empty array and any other path gets 404,
            // so matching ids prove the client sent those ids to that route.
            using (var server = new LocalHttpServer(r =>
                r.Path == "/" + UpdateWebService.GpacksRoute
                    ? (200, r.Body.Contains("[7,9]") ? "[{\"GpackId\":7,\"Name\":\"a\"},{\"GpackId\":9,\"Name\":\"b\"}]" : "[]", null)
                    : (404, "", null)))
            using (var client = Client(server))
            {
                var gpacks = client.GetGpacks(new GpacksRequest { Ids = new[] { 7, 9 } }).ToList();

                Assert.Equal(new[] { 7, 9 }, gpacks.Select(g => g.GpackId));
                // Exactly one request was made, and it carried the configured header.
                Assert.Equal("On", server.Requests.Single().Headers["CollectionPolicy"]);
            }
        }

        [Fact]
        public void Refusals_become_the_exceptions_the_repository_tells_apart()
        {
            // Paths containing Valid are refused with 403; every other path gets 400 with an error
            // list whose first error has code 2.
            using (var server = new LocalHttpServer(r => r.Path.Contains("Valid")
                ? (403, "", null)
                : (400, "{\"errors\":[{\"errorCode\":2,\"message\":\"not allowed\"}]}", null)))
            using (var client = Client(server))
            {
                Assert.Throws<ForbiddenException>(() => client.GetValidUpdates(new GetValidUpdatesRequest()));
                // The 400 answer becomes a WebServiceException carrying the error code from the
                // body.
                var refused = Assert.Throws<WebServiceException>(() => client.GetUpdates(new GetUpdatesRequest()));
                Assert.Equal((int)TelroTo.OnlineServiceProxy.Models.Online.Responses.ValidUpdatesErrorCode.UnallowedUpdate, refused.ErrorCode);
                // The endpoint test is refused either way and reports false instead of throwing.
                Assert.False(client.TestUpdaterServiceEndpoint());
            }
        }

        [Fact]
        public async Task A_gpack_downloads_with_progress_and_a_missing_one_leaves_no_file()
        {
            // The content is 200000 single-byte characters, so the file and the progress count
            // must both reach 200000 bytes.
            var content = new string('x', 200000);
            using (var server = new LocalHttpServer(r => r.Path == "/files/a.gpack" ? (200, content, "application/octet-stream") : (404, "", null)))
            {
                var blob = new BlobService(TestSupport.Logs, TestSupport.Mapping, new BlobServiceOptions { BaseAddress = server.BaseAddress });
                var target = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".gpack");
                long last = 0;
                blob.DownloadProgressChanged += (s, e) => last = e.BytesDownloaded;
                try
                {
                    // The relative path is resolved against the blob service's base address.
                    Assert.True(await blob.TryDownloadAsync("files/a.gpack", target));
                    Assert.Equal(content.Length, new FileInfo(target).Length);
                    // The last progress event reports the full byte count.
                    Assert.Equal(content.Length, last);
                    Assert.Equal(content.Length, blob.GetFileSizeFromUrl(server.BaseAddress + "files/a.gpack"));

                    // Deleting the file first lets the next assertion show that a 404 download
                    // creates no file.
                    File.Delete(target);
                    Assert.False(await blob.TryDownloadAsync("files/missing.gpack", target));
                    Assert.False(File.Exists(target));
                }
                finally
                {
                    // Removes the file if an assertion failed before the delete above.
                    if (File.Exists(target)) File.Delete(target);
                }
            }
        }
    }
}
