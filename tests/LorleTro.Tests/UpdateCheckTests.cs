/*
 * Drives the update engine shared through EngineFixture against an OnlineUpdateServiceStandIn,
 * which serves the updates.json, product-blueprints.json and files written to a fresh temp folder
 * and records what the engine posts back into that folder. The constructor reserves a free
 * loopback port, writes the blueprints, starts the service and points the resolved
 * IApplicationParameters and IInternetCheckerSetting at it. Each test therefore writes
 * updates.json before it triggers a check. Tests then poll until the engine is idle or its
 * managers have saved, and ReadBack opens a second container to show that the saved lists survive
 * a restart. Dispose stops the service and deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using OnlineUpdateService;
using TelroTo.Business.Interfaces;
using TelroTo.Business.Managers;
using TelroTo.Business.Model;
using TelroTo.Business.Model.DownloadRequests;
using TelroTo.Business.Model.Products;
using TelroTo.Business.Model.Updates;
using TelroTo.Common;
using TelroTo.Common.Constants;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Xml.Serializers;
using TelroTo.Core;
using TelroTo.Modules.Download.Managers;
using Unity;
using Xunit;
using DownloadGpackType = TelroTo.Modules.Download.Business.Models.GpackType;

namespace LorleTro.Tests
{
    /// <summary>A check for updates against the online-update stand-in, the downloads that follow it and the lists the engine saves.</summary>
    public class UpdateCheckTests : IClassFixture<EngineFixture>, IDisposable
    {
        /// <summary>
        /// The engine comes from the class fixture, so it and its state carry over from test to
        /// test in this class; each test replaces updates.json so that a check sees only that
        /// test's updates.
        /// </summary>
        private readonly IUpdateServiceBehavior _engine;
        private readonly IUpdateRequestManager _requests;
        private readonly IProductBusiness _products;
        private readonly IApplicationParameters _parameters;
        private readonly IInternetCheckerSetting _internetCheck;
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own empty folder under
        /// the temp path.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "online-" + Guid.NewGuid());
        private readonly OnlineUpdateServiceStandIn _service;
        private readonly string _address;
        /// <summary>
        /// Static, so every instance writes the same blueprint id; the engine keeps the blueprints
        /// of its first fetch, so a per-instance id would not match what a later test's registry
        /// entry names.
        /// </summary>
        private static readonly Guid Blueprint = Guid.NewGuid();

        public UpdateCheckTests(EngineFixture fixture)
        {
            _engine = fixture.Engine;
            _requests = fixture.Container.Resolve<IUpdateRequestManager>();
            _products = fixture.Container.Resolve<IProductBusiness>();
            // Binding port 0 lets the operating system pick a free loopback port, which is read
            // and then released so the service can bind it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            _address = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            probe.Stop();
            Directory.CreateDirectory(Path.Combine(_folder, "files"));
            // The engine keeps the blueprints of its first fetch for a day, whichever test fetches first.
            File.WriteAllText(Path.Combine(_folder, "product-blueprints.json"), "[{\"Id\":\"" + Blueprint + "\",\"Name\":\"Acme Widget\",\"Regex\":\"^Acme Widget Studio \\\\d+$\",\"HiddenFromUI\":false}]");
            _service = new OnlineUpdateServiceStandIn(_address, _folder);

            // The service's settings point at the stand-in: its address, and its status page as the internet check.
            _parameters = fixture.Container.Resolve<IApplicationParameters>();
            // These settings are resolved from the fixture's container, so changing them moves the
            // shared engine onto this test's address.
            _parameters.AuthenticateServiceUrl = _address;
            _internetCheck = fixture.Container.Resolve<IInternetCheckerSetting>();
            _internetCheck.Urls = new List<string> { _address + "api/v1/Status" };
            _internetCheck.HostNames = new List<string>();
        }

        /// <summary>
        /// Runs after each test and stops the service before deleting the folder it serves from;
        /// the recursive delete also removes the results the engine posted back.
        /// </summary>
        public void Dispose()
        {
            _service.Dispose();
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void Checked_updates_come_back_by_kind_and_their_refused_downloads_are_saved_as_failed_on_an_idle_engine()
        {
            // Both files are 18 characters, which matches the FileSize in updates.json, but
            // neither is a signed package, so each download is expected to be refused with
            // InvalidDownloadSignaure.
            File.WriteAllText(Path.Combine(_folder, "files", "sc.gpack"), "not a signed gpack");
            File.WriteAllText(Path.Combine(_folder, "files", "fr.gpack"), "not a signed gpack");
            // The first entry puts $type first and the second puts it last, so the check must type
            // each entry by $type wherever it sits; Type 300000 and 1100027 are asserted below to
            // map to SecurityCenter and LanguagePack.
            File.WriteAllText(Path.Combine(_folder, "updates.json"), "{\"Updates\":[" +
                "{\"$type\":\"LantedorUpdate\",\"Id\":9001,\"Name\":\"sc\",\"Version\":\"5.11.0.0\",\"Type\":300000,\"DownloadUrl\":\"" + _address + "files/sc.gpack\",\"FileSize\":18}," +
                "{\"Id\":9002,\"Name\":\"fr\",\"Version\":\"1.2.0.0\",\"Type\":1100027,\"DownloadUrl\":\"" + _address + "files/fr.gpack\",\"FileSize\":18,\"$type\":\"GenericUpdate\"}]}");

            var updates = _engine.CheckForUpdate(false).ToList();
            Assert.Equal(UpdateType.SecurityCenter, Assert.IsType<LantedorUpdate>(updates.Single(u => u.Id == 9001)).Type);
            Assert.Equal(UpdateType.LanguagePack, Assert.IsType<GenericUpdate>(updates.Single(u => u.Id == 9002)).Type);

            var request = _engine.StartUpdateDownloads(new[] { 9001, 9002 });
            // Polls up to 300 times at 100 ms, about 30 seconds, for both downloads to finish; the
            // assertion below fails if the engine never becomes idle.
            for (var i = 0; i < 300 && _engine.GetUpdateServiceState() != UpdateServiceState.Idle; i++) Thread.Sleep(100);
            Assert.Equal(UpdateServiceState.Idle, _engine.GetUpdateServiceState());
            // Each download request of the update request is fetched again by its id to read the
            // error codes saved on it.
            var refusals = _engine.GetUpdateRequest(request).DownloadRequests.Select(d => _engine.GetDownloadRequest(d.Id).ErrorCodes).ToList();
            Assert.Equal(2, refusals.Count);
            Assert.All(refusals, codes => Assert.Equal(new[] { DownloadErrorCode.InvalidDownloadSignaure }, codes));

            // The download is recorded in the installation results with both items failed, and the request and the downloads are saved.
            var download = _engine.GetLatestInstallationResults().InstallationRequestsList.Single(r => r.Items.Items.Any(item => item.Id == 9001));
            Assert.True(download.IsDownloadOnly);
            Assert.Equal(2, download.Items.Items.Count);
            Assert.All(download.Items.Items, item => Assert.Equal(InstallationProgress.Failed, item.InstallationState));
            // And its result reaches the online update service.
            var sent = Path.Combine(_folder, "installation-requests");
            // The service writes posted results into this folder asynchronously, so the test spins
            // for up to 10 seconds until a first file appears.
            Assert.True(SpinWait.SpinUntil(() => Directory.Exists(sent) && Directory.GetFiles(sent).Any(), TimeSpan.FromSeconds(10)));
            // Several result files may exist; Single picks the one whose items include 9001 and
            // fails if none does or if more than one does.
            var sentItems = Directory.GetFiles(sent).Select(f => JObject.Parse(File.ReadAllText(f))["Items"]["Items"]).Single(items => items.Any(item => (int)item["Id"] == 9001));
            Assert.Equal(new[] { InstallationProgress.Failed, InstallationProgress.Failed }, sentItems.Select(item => item["InstallationState"].ToObject<InstallationProgress>()).ToArray());
            // ReadBack uses a fresh container, so this shows the update request was saved to disk
            // and not only kept in memory.
            Assert.NotNull(ReadBack(c => c.Resolve<IUpdateRequestManager>(), r => r.Id == request));
            // The DownloadRequestManager is built by hand from container services and the cache
            // folder path, and the download of 9002, typed LanguagePack by the check, must come
            // back with the download models' LanguagePack type.
            Assert.Equal(DownloadGpackType.LanguagePack, ReadBack(c => new DownloadRequestManager(c.Resolve<ILogHelperFactory>(), c.Resolve<IMappingHelper>(),
                c.Resolve<IVersionedXmlSerializer>(), GlobalConstants.CacheFolderPath), r => r.Download.Id == 9002).Download.Type);

            // A later check still returns both updates, so refused downloads do not drop them from
            // the list.
            Assert.Equal(2, _engine.CheckForUpdate(false).Count());
        }

        [Fact]
        public void An_installed_product_that_a_blueprint_names_is_a_generic_product()
        {
            // Appending the blueprint id makes the uninstall key unique to this run; creating keys
            // under HKLM requires the tests to run elevated.
            var entry = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\acme-" + Blueprint;
            using (var key = Registry.LocalMachine.CreateSubKey(entry))
            {
                // The display name fits the blueprint's Regex, a fixed prefix followed by digits,
                // and that match is what ties this entry to the blueprint id.
                key.SetValue("DisplayName", "Acme Widget Studio 4");
                key.SetValue("DisplayVersion", "4.1.0.3");
            }
            try
            {
                // The product's name comes from the blueprint rather than from DisplayName, and
                // its version is parsed from DisplayVersion.
                var product = Assert.IsType<GenericProduct>(_products.RefreshProducts().Single(p => p.Id == Blueprint));
                Assert.Equal("Acme Widget", product.Name);
                Assert.Equal(new Version(4, 1, 0, 3), product.Version);
            }
            finally
            {
                // Deleted in finally so that a failed assertion does not leave the entry behind
                // for later runs.
                Registry.LocalMachine.DeleteSubKeyTree(entry);
            }
        }

        [Theory]
        [InlineData(9004, 800000, ProductIds.ControlPanelProductId)] // an update of a product that is updated automatically
        [InlineData(9006, 1100001, null)] // a compatibility pack, the mandatory update type
        public async Task The_automatic_update_after_a_check_downloads_on_an_idle_engine_and_leaves_it_idle(int id, int type, string productId)
        {
            File.WriteAllText(Path.Combine(_folder, "files", "panel.gpack"), "not a signed gpack");
            // A null productId from the row is written into the JSON as Guid.Empty.
            File.WriteAllText(Path.Combine(_folder, "updates.json"), "{\"Updates\":[{\"$type\":\"GenericUpdate\",\"Id\":" + id + ",\"Name\":\"panel\",\"Version\":\"1.0.0.0\",\"Type\":" + type + "," +
                "\"ProductId\":\"" + (productId ?? Guid.Empty.ToString()) + "\",\"DownloadUrl\":\"" + _address + "files/panel.gpack\",\"FileSize\":18}]}");

            // The assertions right after the await expect the download request to exist and to
            // carry its refusal already, so the awaited task must cover the download as well as
            // the check.
            Assert.True(await _engine.AutoOnlineCheck());

            // The request is found through the DownloadOperation for this update id because the
            // test holds no request id; Single fails if the check started more than one.
            var request = _requests.GetMultiple(r => r.Operations.OfType<DownloadOperation>().Any(o => o.GpackId == id)).Single();
            Assert.Equal(new[] { DownloadErrorCode.InvalidDownloadSignaure }, _engine.GetDownloadRequest(request.DownloadRequests.Single().Id).ErrorCodes);
            Assert.Equal(UpdateServiceState.Idle, _engine.GetUpdateServiceState());
            // The update stays listed after its download has been refused.
            Assert.Single(_engine.CheckForUpdate(false));
        }

        [Fact]
        public void An_update_of_a_type_after_1100000_is_saved_in_the_update_list_and_read_back()
        {
            // This entry has no DownloadUrl or FileSize because the test covers only listing and
            // saving, not downloading.
            File.WriteAllText(Path.Combine(_folder, "updates.json"), "{\"Updates\":[{\"$type\":\"GenericUpdate\",\"Id\":9005,\"Name\":\"fr\",\"Version\":\"1.0.0.0\",\"Type\":1100027}]}");

            Assert.Equal(UpdateType.LanguagePack, _engine.CheckForUpdate(false).Single().Type);

            // Read back through a fresh container's IUpdateManager, so Type 1100027 must survive
            // the save and the reload as LanguagePack.
            Assert.Equal(UpdateType.LanguagePack, ReadBack(c => c.Resolve<IUpdateManager>(), u => u.Id == 9005).Type);
        }

        /// <summary>What a later start of the service reads back from the file an engine's manager saves a few seconds after a change.</summary>
        private static TEntity ReadBack<TId, TEntity>(Func<IUnityContainer, IEntityManager<TId, TEntity>> manager, Func<TEntity, bool> selector)
            where TEntity : class
        {
            // Each call gets its own container, disposed in finally, so the manager loads from
            // disk instead of sharing the fixture's memory.
            var container = UnityConfig.GetConfiguredContainer();
            try
            {
                var saved = manager(container);
                // Retries up to 300 times at 100 ms, about 30 seconds, and calls Load after each
                // sleep to reread the file.
                for (var i = 0; i < 300 && !saved.GetMultiple(selector).Any(); i++)
                {
                    Thread.Sleep(100);
                    saved.Load();
                }
                // Single throws if the wait ran out without a match or if more than one entity
                // matches.
                return saved.GetMultiple(selector).Single();
            }
            finally
            {
                container.Dispose();
            }
        }

        [Fact]
        public void A_saved_maintenance_window_has_its_check_for_updates_reach_the_online_update_service()
        {
            // Update 9003 is the marker the test waits for in the engine's cache.
            File.WriteAllText(Path.Combine(_folder, "updates.json"), "{\"Updates\":[{\"$type\":\"WindowsUpdate\",\"Id\":9003,\"Name\":\"kb\",\"Version\":\"10.0.2\",\"Type\":900000}]}");
            // The settings of a Compact system whose window starts in 14 minutes: its check, a quarter of an hour
            // before, is due, so the scheduler asks for it once, seconds after the engine set the schedule up.
            var container = UnityConfig.GetConfiguredContainer();
            var serviceParameters = container.Resolve<IUpdaterServiceParameters>();
            var masterParameters = container.Resolve<IMasterGusParameters>();
            serviceParameters.Load();
            masterParameters.Load();
            // The current mode is kept so that finally can restore it, because these parameters
            // are saved and would otherwise carry into other runs.
            var mode = serviceParameters.CurrentSecurityCenterMode;
            // A window 14 minutes ahead in UTC puts its check, a quarter hour earlier, one minute
            // in the past, so the check is already due; weekday, hour and minute all come from
            // this one instant, so a window past midnight keeps its weekday.
            var window = DateTime.UtcNow.AddMinutes(14);
            serviceParameters.SaveSecurityCenterMode(SecurityCenterMode.Compact);
            masterParameters.SaveMaintenanceSchedule(new WeeklySchedule { ScheduleWeekDay = window.DayOfWeek, ScheduleHourUtc = window.Hour, ScheduleMinutesUtc = window.Minute });
            try
            {
                // A separate engine is resolved and initialized from this container, so its
                // scheduler starts from the saved Compact mode and the saved schedule.
                var engine = container.Resolve<IUpdateServiceBehavior>();
                engine.Initialize();
                // These settings are changed after Initialize; the scheduled check comes seconds
                // later, so it already sees the new values.
                container.Resolve<IApplicationParameters>().AuthenticateServiceUrl = _address;
                container.Resolve<IInternetCheckerSetting>().Urls = _internetCheck.Urls;
                container.Resolve<IInternetCheckerSetting>().HostNames = _internetCheck.HostNames;

                // Polls up to 600 times at 100 ms, about a minute, until 9003 reaches the engine's
                // cache.
                for (var i = 0; i < 600 && !engine.GetCachedUpdates().Any(u => u.Id == 9003); i++) Thread.Sleep(100);
                Assert.Contains(engine.GetCachedUpdates(), u => u.Id == 9003);
            }
            finally
            {
                // Null clears the maintenance schedule and the saved mode is put back before the
                // container is disposed.
                masterParameters.SaveMaintenanceSchedule(null);
                serviceParameters.SaveSecurityCenterMode(mode);
                container.Dispose();
            }
        }
    }
}
