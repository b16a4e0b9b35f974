using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using OnlineUpdateService;
using TelroTo.Business.Model;
using TelroTo.Business.Model.DownloadRequests;
using TelroTo.Business.Model.Updates;
using TelroTo.Common;
using TelroTo.Core;
using Unity;
using Xunit;

namespace LorleTro.Tests
{
    /// <summary>A check for updates against the online-update stand-in, on an engine of its own (a failed download leaves the engine busy).</summary>
    public class UpdateCheckTests : IClassFixture<EngineFixture>, IDisposable
    {
        private readonly IUpdateServiceBehavior _engine;
        private readonly IApplicationParameters _parameters;
        private readonly IInternetCheckerSetting _internetCheck;
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "online-" + Guid.NewGuid());
        private readonly OnlineUpdateServiceStandIn _service;
        private readonly string _address;

        public UpdateCheckTests(EngineFixture fixture)
        {
            _engine = fixture.Engine;
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            _address = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            probe.Stop();
            Directory.CreateDirectory(Path.Combine(_folder, "files"));
            _service = new OnlineUpdateServiceStandIn(_address, _folder);

            // The service's settings point at the stand-in: its address, and its status page as the internet check.
            _parameters = fixture.Container.Resolve<IApplicationParameters>();
            _parameters.AuthenticateServiceUrl = _address;
            _internetCheck = fixture.Container.Resolve<IInternetCheckerSetting>();
            _internetCheck.Urls = new List<string> { _address + "api/v1/Status" };
            _internetCheck.HostNames = new List<string>();
        }

        public void Dispose()
        {
            _service.Dispose();
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void Checked_updates_come_back_by_kind_and_their_unsigned_gpack_is_refused_after_its_download()
        {
            File.WriteAllText(Path.Combine(_folder, "files", "sc.gpack"), "not a signed gpack");
            File.WriteAllText(Path.Combine(_folder, "updates.json"), "{\"Updates\":[" +
                "{\"Id\":9001,\"Name\":\"sc\",\"Version\":\"5.11.0.0\",\"Type\":300000,\"DownloadUrl\":\"" + _address + "files/sc.gpack\",\"FileSize\":18,\"$type\":\"GenericUpdate\"}," +
                "{\"$type\":\"WindowsUpdate\",\"Id\":9002,\"Name\":\"kb\",\"Version\":\"10.0.1\",\"Type\":900000,\"ReleaseId\":\"22H2\"}]}");

            var updates = _engine.CheckForUpdate(false).ToList();
            Assert.IsType<GenericUpdate>(updates.Single(u => u.Id == 9001));
            Assert.Equal("22H2", Assert.IsType<WindowsUpdate>(updates.Single(u => u.Id == 9002)).ReleaseId);

            var request = _engine.StartUpdateDownloads(new[] { 9001 });
            DownloadRequest download = null;
            for (var i = 0; i < 300 && !(download?.ErrorCodes?.Any() ?? false); i++)
            {
                Thread.Sleep(100);
                var id = _engine.GetUpdateRequest(request).DownloadRequests.FirstOrDefault()?.Id;
                download = id == null ? null : _engine.GetDownloadRequest(id.Value);
            }
            Assert.Equal(new[] { DownloadErrorCode.InvalidDownloadSignaure }, download.ErrorCodes);
        }

        [Fact]
        public void A_saved_maintenance_window_has_its_check_for_updates_reach_the_online_update_service()
        {
            File.WriteAllText(Path.Combine(_folder, "updates.json"), "{\"Updates\":[{\"$type\":\"WindowsUpdate\",\"Id\":9003,\"Name\":\"kb\",\"Version\":\"10.0.2\",\"Type\":900000}]}");
            // The settings of a Compact system whose window starts in 14 minutes: its check, a quarter of an hour
            // before, is due, so the scheduler asks for it once, seconds after the engine set the schedule up.
            var container = UnityConfig.GetConfiguredContainer();
            var serviceParameters = container.Resolve<IUpdaterServiceParameters>();
            var masterParameters = container.Resolve<IMasterGusParameters>();
            serviceParameters.Load();
            masterParameters.Load();
            var mode = serviceParameters.CurrentSecurityCenterMode;
            var window = DateTime.UtcNow.AddMinutes(14);
            serviceParameters.SaveSecurityCenterMode(SecurityCenterMode.Compact);
            masterParameters.SaveMaintenanceSchedule(new WeeklySchedule { ScheduleWeekDay = window.DayOfWeek, ScheduleHourUtc = window.Hour, ScheduleMinutesUtc = window.Minute });
            try
            {
                var engine = container.Resolve<IUpdateServiceBehavior>();
                engine.Initialize();
                container.Resolve<IApplicationParameters>().AuthenticateServiceUrl = _address;
                container.Resolve<IInternetCheckerSetting>().Urls = _internetCheck.Urls;
                container.Resolve<IInternetCheckerSetting>().HostNames = _internetCheck.HostNames;

                for (var i = 0; i < 600 && !engine.GetCachedUpdates().Any(u => u.Id == 9003); i++) Thread.Sleep(100);
                Assert.Contains(engine.GetCachedUpdates(), u => u.Id == 9003);
            }
            finally
            {
                masterParameters.SaveMaintenanceSchedule(null);
                serviceParameters.SaveSecurityCenterMode(mode);
                container.Dispose();
            }
        }
    }
}
