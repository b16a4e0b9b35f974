/*
 * Runs the cleanup and diagnostics logic against real managers and simple fakes. The first test
 * stores two update requests in a private temporary folder through UpdateRequestManager and lets
 * CoreCleanupBusiness remove the expired one. The second captures the diagnostic
 * DiagnosticBusiness writes when the peer finder reports no proxy with internet. The third checks
 * that DiagnosticManager hands out entries that can be edited without touching its own, and raises
 * DiagnosticsChanged, possibly on another thread, when one is set again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TelroTo.Business.Cleanup;
using TelroTo.Business.Diagnostics;
using TelroTo.Business.Events;
using TelroTo.Business.Helpers;
using TelroTo.Business.Interfaces;
using TelroTo.Business.Managers;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Updates;
using TelroTo.Business.Repositories;
using TelroTo.Common.Diagnostics;
using TelroTo.Common.Helpers;
using TelroTo.Common.Xml.Serializers;
using Xunit;

namespace TelroTo.Business.Tests
{
    /// <summary>Cleanup of old update requests and the diagnostics the web page shows.</summary>
    public class MaintenanceJobsTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own folder.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "cleanup-" + Guid.NewGuid());

        public MaintenanceJobsTests()
        {
            // The static mapper must be configured before the versioned serializer maps update
            // requests.
            TestSupport.EnsureMapper();
            Directory.CreateDirectory(_folder);
        }

        public void Dispose() => Directory.Delete(_folder, true);

        [Fact]
        public void Update_requests_older_than_the_expiry_are_removed()
        {
            var serializer = new VersionedXmlSerializer(TestSupport.Logs, new SerializationManager(), TestSupport.Mapping);
            using (var requests = new UpdateRequestManager(TestSupport.Logs, TestSupport.Mapping, serializer, _folder))
            {
                // At 31 and 29 days old, the two requests sit on either side of the 30-day expiry
                // configured below.
                var old = new UpdateRequest { Timestamp = DateTime.UtcNow.AddDays(-31) };
                var recent = new UpdateRequest { Timestamp = DateTime.UtcNow.AddDays(-29) };
                requests.AddOrReplaceExisting(old);
                requests.AddOrReplaceExisting(recent);
                var settings = new Fake<ICoreCleanupSettingsRepository>()
                    .On("GetCoreCleanupSettings", _ => new CoreCleanupSettings { UpdateRequestExpiryDays = 30 });

                new CoreCleanupBusiness(TestSupport.Logs, settings.Object, requests, new Fake<IGpackItemsJanitor>().Object).CleanupUpdateRequest();

                // Only the 29-day-old request remains.
                Assert.Equal(new[] { recent.Id }, requests.GetMultiple().Select(r => r.Id));
            }
        }

        [Fact]
        public void A_peer_proxy_without_internet_is_reported_as_a_failure()
        {
            var entries = new List<DiagnosticEntry>();
            // SetDiagnostic records each entry it receives; GetDiagnosticsByCodes returns an empty
            // list, so no earlier diagnostic exists to compare against.
            var diagnostics = new Fake<IDiagnosticManager>()
                .On("SetDiagnostic", a => { entries.Add((DiagnosticEntry)a[0]); return null; })
                .On("GetDiagnosticsByCodes", _ => new List<DiagnosticEntry>());
            var peers = new Fake<IPeerFinder>().On("IsProxyWithInternetConnection", _ => false);

            new DiagnosticBusiness(diagnostics.Object, TestSupport.Logs, new FileHelper(), null, null, null, peers.Object, null, null)
                .RefreshProxyConfiguredAndWorkingDiagnostic();

            // Exactly one diagnostic must have been written.
            var entry = entries.Single();
            Assert.Equal(DiagnosticCode.ProxyConfiguredAndWorking, entry.Code);
            Assert.Equal(DiagnosticType.Failure, entry.Type);
        }

        [Fact]
        public void A_diagnostic_read_by_code_and_set_again_is_reported_as_changed()
        {
            var manager = new DiagnosticManager(TestSupport.Logs);
            var changes = new List<DiagnosticChangedEventArgs>();
            // The handler locks because the event can arrive on another thread while the test
            // polls the list.
            manager.DiagnosticsChanged += (sender, e) => { lock (changes) changes.Add(e); };
            manager.SetDiagnostic(new DiagnosticEntry { Code = DiagnosticCode.FirmwareCollectionEndpoint, Type = DiagnosticType.Success });

            var entry = manager.GetDiagnosticsByCodes(new[] { DiagnosticCode.FirmwareCollectionEndpoint }).Single();
            entry.Type = DiagnosticType.Inconclusive;

            // Changing the returned entry did not change the stored one, so the manager hands out
            // copies.
            Assert.Equal(DiagnosticType.Success, manager.GetDiagnostics().Single().Type);
            manager.SetDiagnostic(entry);
            DiagnosticChangedEventArgs change = null;
            // Polls up to 100 times at 50 ms, about five seconds in all, for the event carrying
            // the new type.
            for (var i = 0; i < 100 && change == null; i++)
            {
                lock (changes) change = changes.SingleOrDefault(e => e.NewDiagnosticEntry.Type == DiagnosticType.Inconclusive);
                if (change == null) System.Threading.Thread.Sleep(50);
            }
            Assert.NotNull(change);
            // The type went from Success to Inconclusive, which the event arguments report as a
            // change.
            Assert.True(change.DiagnosticTypeChanged());
        }
    }
}
