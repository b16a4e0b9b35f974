/*
 * Runs the Download module inside a ServiceHost and resolves its services from the Unity
 * container. An HttpListener on a loopback port takes the place of the online blob store: it
 * records each requested path and answers with a short body naming that path. Host builds a host
 * whose internet checker either pings that listener or is disabled, and whose downloads go to a
 * per-instance temp folder. The tests cover an internet download with no peers, a request with
 * neither peers nor internet, an interrupted proxy request resumed by a second host, and age-based
 * cleanup.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using TelroTo.Business.Model;
using TelroTo.Modules.Download.Business;
using TelroTo.Modules.Download.Business.Models;
using TelroTo.Modules.Download.Repositories;
using TelroTo.Modules.Download.Services;
using Unity;
using Xunit;

namespace TelroTo.Modules.Download.Tests
{
    // The other tests' hosts still save their request lists into the same file for a few seconds after they end
    // (017's throttled save): the resume test, which reads that file from one host to the next, runs first.
    [TestCaseOrderer("TelroTo.Modules.Download.Tests.ResumeTestFirst", "TelroTo.Modules.Download.Tests")]
    public sealed class DownloadTests : IDisposable
    {
        /// <summary>
        /// Unique to each test instance; Dispose deletes it with everything it holds.
        /// </summary>
        private readonly string _downloadFolder = Path.Combine(Path.GetTempPath(), "DownloadTests", Guid.NewGuid().ToString("N"));
        private readonly HttpListener _gpackServer = new HttpListener();
        /// <summary>
        /// Concurrent because the listener loop adds to it on another thread while tests read it.
        /// </summary>
        private readonly ConcurrentQueue<string> _requested = new ConcurrentQueue<string>();
        private readonly string _prefix;

        public DownloadTests()
        {
            // The online blob store stands on this machine: every file it is asked for holds its own path.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            // Port 0 lets the system pick a free loopback port. The listener is released at once
            // so HttpListener can take that port for its prefix.
            listener.Start();
            _prefix = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
            listener.Stop();
            _gpackServer.Prefixes.Add(_prefix);
            _gpackServer.Start();
            // Runs until Dispose closes the listener; the pending GetContextAsync then throws and
            // the loop returns.
            Task.Run(async () =>
            {
                while (_gpackServer.IsListening)
                {
                    HttpListenerContext context;
                    try { context = await _gpackServer.GetContextAsync(); } catch (Exception) { return; }
                    _requested.Enqueue(context.Request.Url.AbsolutePath);
                    var body = System.Text.Encoding.UTF8.GetBytes("gpack " + context.Request.Url.AbsolutePath);
                    // The length is set before writing so the body goes out with a fixed
                    // Content-Length.
                    context.Response.ContentLength64 = body.Length;
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            });
        }

        /// <summary>
        /// internet: false disables the checker, whose only URL is the local listener. freshCache:
        /// false lets the second host in the resume test keep what the first host left in the cache
        /// folder.
        /// </summary>
        private ServiceHost Host(bool internet, bool freshCache = true) => new ServiceHost(new JObject(), freshCache: freshCache,
            parameters: p => p.DownloadSettings = new DownloadSettings { DownloadPath = _downloadFolder },
            internet: new InternetCheckerSetting(null) { InternetDisabled = !internet, Urls = { _prefix + "ping" }, Timeout = TimeSpan.FromSeconds(2) },
            servers: false);

        /// <summary>
        /// Each id gets its own name and its own URL under /gpacks/, so the recorded paths show
        /// which request was fetched.
        /// </summary>
        private DownloadRequest Request(int id) => new DownloadRequest
        {
            Download = new Business.Models.Download { Id = id, Name = "Gpack" + id, DownloadUrl = _prefix + "gpacks/" + id + ".gpack", FileSize = 10 }
        };

        [Fact]
        public void Without_peers_the_gpack_comes_from_the_internet_and_is_kept_only_with_a_valid_signature()
        {
            using (var host = Host(internet: true))
            {
                Assert.All(host.Modules, m => Assert.Equal(ModuleState.Loaded, m.State));
                var service = host.Container.Resolve<IDownloadService>();
                var request = Request(101);

                // Waited on so that the stored state below is the one the download ended with.
                service.DownloadAsync(request).Wait();

                Assert.Contains("/gpacks/101.gpack", _requested);
                // No GS01 signing certificate is registered here, so the signature check refuses the file.
                var stored = service.GetDownloadRequest(request.Id);
                Assert.Equal(DownloadStatus.Done, stored.State.Status);
                Assert.Equal(DownloadResult.Failure, stored.State.Result);
                Assert.Contains(DownloadErrorCode.InvalidDownloadSignaure, stored.ErrorCodes);
                // The refused gpack is not registered as a download, and nothing is left in
                // SharedGpacks, a folder that may not exist at all.
                Assert.Null(service.GetDownload(101));
                Assert.False(Directory.Exists(Path.Combine(_downloadFolder, "SharedGpacks")) && Directory.EnumerateFiles(Path.Combine(_downloadFolder, "SharedGpacks")).Any());
            }
        }

        [Fact]
        public void Without_peers_or_internet_the_request_fails_as_such()
        {
            using (var host = Host(internet: false))
            {
                var service = host.Container.Resolve<IDownloadService>();
                var request = Request(102);

                service.DownloadAsync(request).Wait();

                var stored = service.GetDownloadRequest(request.Id);
                Assert.Equal(DownloadResult.Failure, stored.State.Result);
                Assert.Contains(DownloadErrorCode.MissingProxyAndInternetConnection, stored.ErrorCodes);
                // Only gpack paths count: nothing was downloaded from the listener.
                Assert.Empty(_requested.Where(p => p.StartsWith("/gpacks/")));
            }
        }

        [Fact]
        public void An_unfinished_proxy_request_is_resumed_when_the_module_loads()
        {
            using (var first = Host(internet: true))
            {
                // A peer's request that was being downloaded when the service stopped.
                var pending = new ProxyDownloadRequest { Download = Request(106).Download, GusRouteIds = new[] { "peer-1" } };
                // Doing with no result describes a request caught mid-download.
                pending.State = new DownloadState(DownloadStatus.Doing, DownloadResult.None);
                first.Container.Resolve<IDownloadRequestRepository>().AddOrReplaceExistingDownloadRequest(pending);
                // The request list reaches its file a few seconds later (the manager throttles its saves).
                var listFile = Path.Combine(TelroTo.Common.Constants.GlobalConstants.CacheFolderPath, "DownloadRequestList.xml");
                // Polled, because a half-written list fails to parse and counts as not yet saved.
                Assert.True(WaitFor(() => ListHolds(listFile, pending.Id)), "the request list was not saved");

                // Created while the first host is still running and without a fresh cache. On
                // loading, it reads the saved list, resumes the Doing request and fetches 106 from
                // the listener.
                using (var second = Host(internet: true, freshCache: false))
                {
                    var service = second.Container.Resolve<IDownloadService>();
                    // The null-conditional covers the time before the resumed request appears in
                    // the list.
                    Assert.True(WaitFor(() => service.GetDownloadRequest(pending.Id)?.State.Status == DownloadStatus.Done), "the request was not resumed");
                    Assert.Contains("/gpacks/106.gpack", _requested);
                }
            }
        }

        /// <summary>
        /// Polls every 200 ms for up to 60 seconds; returns true as soon as the condition holds and
        /// false on timeout.
        /// </summary>
        private static bool WaitFor(Func<bool> condition)
        {
            var watch = System.Diagnostics.Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.Elapsed > TimeSpan.FromSeconds(60))
                    return false;
                System.Threading.Thread.Sleep(200);
            }
            return true;
        }

        /// <summary>Whether the list file is whole and holds the request; read without keeping the manager from writing it.</summary>
        private static bool ListHolds(string listFile, Guid id)
        {
            try
            {
                // The Id is searched for in the whole document's text, not in one particular
                // element.
                using (var stream = new FileStream(listFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                    return System.Xml.Linq.XDocument.Load(stream).ToString().Contains(id.ToString());
            }
            catch (Exception e) when (e is IOException || e is System.Xml.XmlException)
            {
                // A missing, locked or half-written file counts as not holding the request, so the
                // caller keeps polling.
                return false;
            }
        }

        [Fact]
        public void Cleanup_removes_requests_past_their_expiry_proxy_requests_after_30_days_others_after_60()
        {
            using (var host = Host(internet: false))
            {
                var repository = host.Container.Resolve<IDownloadRequestRepository>();
                // 61 days old, which is past the 60-day limit for ordinary requests.
                var old = Request(103); old.Timestamp = DateTime.UtcNow.AddDays(-61);
                // 40 days old and an ordinary request, so it is kept, although a proxy request of
                // this age would be removed.
                var recent = Request(104); recent.Timestamp = DateTime.UtcNow.AddDays(-40);
                // 31 days old, which is past the 30-day limit for proxy requests.
                var oldProxy = new ProxyDownloadRequest { Download = Request(105).Download, Timestamp = DateTime.UtcNow.AddDays(-31) };
                foreach (var r in new[] { old, recent, oldProxy })
                    repository.AddOrReplaceExistingDownloadRequest(r);

                host.Container.Resolve<IDownloadModuleCleanupBusiness>().CleanupDownloadRequests();

                var left = host.Container.Resolve<IDownloadService>().GetDownloadRequests().Select(r => r.Id).ToList();
                Assert.Contains(recent.Id, left);
                Assert.DoesNotContain(old.Id, left);
                Assert.DoesNotContain(oldProxy.Id, left);
            }
        }

        public void Dispose()
        {
            // Closing the listener ends the background loop; the download folder is removed only
            // if a test created it.
            _gpackServer.Close();
            if (Directory.Exists(_downloadFolder))
                Directory.Delete(_downloadFolder, true);
        }
    }

    /// <summary>
    /// The sort key is false only for the resume test, and false sorts before true, so that test
    /// comes first. OrderBy is stable, so the other tests keep the order they were given in.
    /// </summary>
    public sealed class ResumeTestFirst : Xunit.Sdk.ITestCaseOrderer
    {
        public IEnumerable<TTestCase> OrderTestCases<TTestCase>(IEnumerable<TTestCase> testCases) where TTestCase : Xunit.Abstractions.ITestCase
            => testCases.OrderBy(t => t.TestMethod.Method.Name != nameof(DownloadTests.An_unfinished_proxy_request_is_resumed_when_the_module_loads));
    }
}
