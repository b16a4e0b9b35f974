/*
 * Tests the export engine that the external media factory builds around an export extension. It
 * uses a scripted exporter, a contract that claims every source and a fixed configuration. The
 * factory creates TestExporter itself from the contract's mapping, so the tests steer it through
 * two static flags, Fail and Synchronous, which each test sets in try and clears in finally.
 * BeginExport raises one statistics event and then completes in one of two ways: on a background
 * task after a short delay, or immediately, calling the engine's callback before it returns.
 * EndExport then yields the result or throws, and the tests check the engine's rule, events and
 * file list for both timings.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Media.Export;
using Lantedor.Media.MediaExtensions;
using Lantedor.Sdk.Media.Extension.Common;
using Lantedor.Sdk.Media.Extension.Contract;
using Lantedor.Sdk.Media.Extension.Engines;
using Lantedor.Sdk.Media.Extension.Export;
using Xunit;
using SdkExport = Lantedor.Sdk.Media.Export;

namespace Lantedor.Sdk.Media.Extension.Tests
{
    public class ExporterEngineTests
    {
        public sealed class TestExporter : IExportExtension
        {
            /// <summary>
            /// Static because the engine, not the test, creates the exporter instance. When set,
            /// EndExport throws an ExportException instead of returning.
            /// </summary>
            public static bool Fail;
            public static bool Synchronous;
            public string FriendlyName { get; set; }
            public IHostingContext HostingContext { get; set; }
            public event EventHandler<SdkExport.ExportStartedEventArgs> ExportingNewFile;
            public event EventHandler<SdkExport.ExportStatisticsEventArgs> StatisticsReceived;
            public string StreamId { get; private set; }
            public void InitializeExtension() { }
            public void Initialize(string streamId, IEngine engine, string networkAdapterBinding) => StreamId = streamId;

            /// <summary>
            /// The returned task also serves as the IAsyncResult that the engine hands back to
            /// EndExport, which casts it to Task&lt;bool&gt;.
            /// </summary>
            public IAsyncResult BeginExport(SdkExport.ExportParameters parameters, AsyncCallback callback, object state)
            {
                // The first test expects exactly one statistics event whose ProgressPercent is the
                // first argument, 100.
                StatisticsReceived?.Invoke(this, new SdkExport.ExportStatisticsEventArgs(100, 2000));
                // Ends later, as a real export does.
                bool result = !Fail;
                if (Synchronous)
                {
                    // Ends before BeginExport returns, as a quick or synchronous export does.
                    var done = Task.FromResult(result);
                    // The callback runs before BeginExport has returned, so the engine sees
                    // completion while it is still inside BeginExport. The second test checks that
                    // the file is still reported before the end.
                    callback(done);
                    return done;
                }
                // The 20 ms delay makes the callback arrive on another thread after BeginExport
                // has returned. ContinueWith passes the completed task to the callback, so the
                // Result read in EndExport does not wait.
                var task = Task.Run(async () => { await Task.Delay(20); return result; });
                task.ContinueWith(t => callback(t));
                return task;
            }

            public bool EndExport(IAsyncResult asyncResult)
            {
                // Checked before the task is read, so a failing export surfaces as an exception
                // carrying Failure and the message that the engine then reports in its ExportEnded
                // event.
                if (Fail)
                    throw new ExportException(ExportResult.Failure, "disk full");
                return ((Task<bool>)asyncResult).Result;
            }

            public void CancelExport(bool deleteExportedFiles) { }

            /// <summary>
            /// No file-event capability is advertised, which is why the test expects the engine to
            /// raise ExportStarted itself with the configured output path.
            /// </summary>
            public SdkExport.ExportRule GetExportRules(SdkExport.ExportFormat format) => new SdkExport.ExportRule
            {
                MaximumExportTime = TimeSpan.FromHours(1),
                Capabilities = Export.ExportExtensionCapabilities.Progress | Export.ExportExtensionCapabilities.Watermarking,
            };

            public void Dispose() { }
        }

        private sealed class Contract : IExtensionContract
        {
            public string Scheme => "exp";
            public IEnumerable<ExtensionMapping> ExtensionMappings { get; } = new[]
            {
                new ExtensionMapping { MediaExtensionType = typeof(IExportExtension), ClientImplementation = typeof(TestExporter), HostingCapability = HostingCapabilities.Locally },
            };
            public bool IsDispatcherThreadRequired => false;
            /// <summary>
            /// Claims every URI, so this is the only contract any source resolves to.
            /// </summary>
            public bool IsSpecificUri(Uri source) => true;
            public void Dispose() { }
        }

        private sealed class Configuration : IExportConfiguration
        {
            public string StreamId => "exp://camera/1";
            public string FriendlyName => "Camera 1";
            /// <summary>
            /// Settable so that the failure test can pass a null proxy.
            /// </summary>
            public object Proxy { get; set; } = new object();
            public object NetworkAdapterBinding => "any";
            public DateTimeRange TimeRange => new DateTimeRange(new DateTime(2020, 1, 1), new DateTime(2020, 1, 2));
            public bool IncludeWatermarks => true;
            public string OutputPath => "/tmp/export-1.g64";
        }

        [Fact]
        public async Task Export_engine_reports_its_rule_the_file_started_and_the_result()
        {
            var factory = new ExternalMediaFactory("exp");
            factory.AddContract(new Contract());
            var engine = factory.CreateExportEngine(new Configuration(), null);

            // The SDK capability flags are expected to map one to one onto the player's
            // ExporterCapabilities flags.
            Assert.Equal(Lantedor.Media.Events.ExporterCapabilities.Progress | Lantedor.Media.Events.ExporterCapabilities.Watermarking, engine.ExportRule.Capabilities);
            Assert.Equal(TimeSpan.FromHours(1), engine.ExportRule.MaximumExportTime);

            var started = new List<string>();
            var ended = new List<ExportEndedEventArgs>();
            var statistics = new List<ExportStatisticsEventArgs>();
            engine.ExportStarted += (s, e) => started.Add(e.FilePath);
            // ExportAsync can return before the background callback raises ExportEnded, so the
            // test waits on this completion source. TrySetResult tolerates being called a second
            // time.
            var end = new TaskCompletionSource<bool>();
            engine.ExportEnded += (s, e) => { ended.Add(e); end.TrySetResult(true); };
            engine.StatisticsReceived += (s, e) => statistics.Add(e);

            await engine.ExportAsync(new Configuration());
            await end.Task;

            // The extension raises no file events (not in its capabilities): the engine reports the output path.
            Assert.Equal(new[] { "/tmp/export-1.g64" }, started);
            Assert.Equal(100, Assert.Single(statistics).ProgressPercent);
            Assert.Equal(ExportResult.Success, Assert.Single(ended).Result);
            Assert.Equal("/tmp/export-1.g64", Assert.Single(engine.ExportFileList).FilePath);

            TestExporter.Fail = true;
            try
            {
                // Reassigning the captured local makes the existing ExportEnded handler complete
                // this new source for the second run. The ended list keeps the first result, so
                // the failure sits at index 1.
                end = new TaskCompletionSource<bool>();
                await engine.ExportAsync(new Configuration());
                await end.Task;
                Assert.Equal(ExportResult.Failure, ended[1].Result);
                Assert.Equal("disk full", ended[1].Message);
                // Checked while Fail is still set: the null proxy must make ExportAsync throw
                // ArgumentException, not end with a Failure event.
                await Assert.ThrowsAsync<ArgumentException>(() => engine.ExportAsync(new Configuration { Proxy = null }));
            }
            finally
            {
                TestExporter.Fail = false;
            }
        }

        [Fact]
        public async Task An_export_that_ends_before_begin_returns_reports_its_file_before_its_end()
        {
            var factory = new ExternalMediaFactory("exp");
            factory.AddContract(new Contract());
            var engine = factory.CreateExportEngine(new Configuration(), null);
            var events = new List<string>();
            engine.ExportStarted += (s, e) => events.Add("started " + e.FilePath);
            // Reads the file list at the moment ExportEnded fires, so the recorded text shows
            // whether the output file was registered before the end was reported.
            engine.ExportEnded += (s, e) => events.Add("ended with " + engine.ExportFileList.Count + " file");

            TestExporter.Synchronous = true;
            try
            {
                // No completion source is used here: with Synchronous set, both events are
                // expected to have fired by the time this call completes.
                await engine.ExportAsync(new Configuration());
            }
            finally
            {
                TestExporter.Synchronous = false;
            }

            Assert.Equal(new[] { "started /tmp/export-1.g64", "ended with 1 file" }, events);
            Assert.Equal("/tmp/export-1.g64", Assert.Single(engine.ExportFileList).FilePath);
        }
    }
}
