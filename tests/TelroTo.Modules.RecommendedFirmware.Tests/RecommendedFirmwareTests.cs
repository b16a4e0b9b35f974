/*
 * Drives the recommended firmware module against a directory JObject served by
 * PlatformServerStandIn. Each test builds a ServiceHost, calls IReportBusiness directly instead of
 * waiting for a schedule, and then checks two things. The first is the body the report server
 * received under the "firmware" key. The second is the recommended firmware report that the local
 * directory proxy returns. The directory is built so that filtering and de-duplication can be seen
 * in the sent report.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Threading;
using Newtonsoft.Json.Linq;
using TelroTo.Modules.Core.Factories;
using TelroTo.Modules.RecommendedFirmware.Business;
using Unity;
using Xunit;
using SCModels = TelroTo.Modules.Core.Proxies.SecurityCenterProxy.Models;

namespace TelroTo.Modules.RecommendedFirmware.Tests
{
    public class RecommendedFirmwareTests
    {
        /// <summary>
        /// Shared by both video units, so they have the same driver as well as the same model and
        /// firmware.
        /// </summary>
        private static readonly Guid AxisDriver = Guid.NewGuid();

        /// <summary>
        /// The two identical P1375 units should merge into one sent entry. The unit marked
        /// IsFederated and the LPR unit with an empty firmware version should be left out. The
        /// version parameter lets a test put the directory below the version the module requires.
        /// </summary>
        private static JObject Directory(string version = "5.10.2.0") => JObject.FromObject(new
        {
            ServerAdminToken = "admin-token",
            ServerAdmin = new { Id = Guid.NewGuid(), SecurityCenterVersion = version, Language = "FR", SystemId = "ABC-123456-654321", CollectionPolicy = "On" },
            Units = new Dictionary<string, object>
            {
                ["video"] = new object[]
                {
                    new { Id = Guid.NewGuid().ToString(), Manufacturer = "Axis", Model = "P1375", FirmwareVersion = "10.12.1", PlatformVersion = "2.1", Config = new { DriverName = "Axis", DriverGuid = AxisDriver, HostedDriverGuid = Guid.Empty } },
                    new { Id = Guid.NewGuid().ToString(), Manufacturer = "Axis", Model = "P1375", FirmwareVersion = "10.12.1", PlatformVersion = "2.1", Config = new { DriverName = "Axis", DriverGuid = AxisDriver, HostedDriverGuid = Guid.Empty } },
                    new { Id = Guid.NewGuid().ToString(), Manufacturer = "Bosch", Model = "Flexidome", FirmwareVersion = "7.80", IsFederated = true }
                },
                ["accesscontrol"] = new object[] { new { Id = Guid.NewGuid().ToString(), Manufacturer = "HID", Model = "VertX V100", FirmwareVersion = "3.5.2", PlatformVersion = "1.0" } },
                ["interfacemodules"] = new object[] { new { Id = Guid.NewGuid().ToString(), Manufacturer = "Mercury", Model = "MR50", FirmwareVersion = "1.29" } },
                ["lpr"] = new object[] { new { Id = Guid.NewGuid().ToString(), Manufacturer = "Lantedor", Model = "Sharp", FirmwareVersion = "" } }
            }
        });

        /// <summary>
        /// Asks the directory server for the report stored there, through the Core module's proxy
        /// factory. The proxy is disposed after the call.
        /// </summary>
        private static SCModels.RecommendedFirmwareReport LocalReport(ServiceHost host)
        {
            using (var proxy = host.Container.Resolve<ISecurityCenterProxyFactory>().GetSecurityCenterProxy())
            {
                // .Result blocks until the async call completes, so the tests stay synchronous.
                return proxy.GetRecommendedFirmwareReport().Result;
            }
        }

        /// <summary>
        /// Returns the body of the last report received under "firmware", or null when none was
        /// sent.
        /// </summary>
        private static JObject SentReport(ServiceHost host) =>
            (JObject)host.Reports.Received.Where(r => r.Key == "firmware").Select(r => r.Value).LastOrDefault();

        [Fact]
        public void The_scheduled_pass_reports_the_local_units_and_pushes_the_recommendations_back()
        {
            using (var host = new ServiceHost(Directory()))
            {
                // The names are sorted, so the check does not depend on the order the container
                // returned the modules in.
                Assert.Equal(new[] { "CoreModule", "RecommendedFirmwareModule" }, host.Modules.Select(m => m.Name).OrderBy(n => n));
                Assert.All(host.Modules, m => Assert.Equal(ModuleState.Loaded, m.State));

                // Runs the scheduled pass directly. This form first asks whether the online
                // service needs a report.
                host.Container.Resolve<IReportBusiness>().UpdateRecommendedFirmwareVersion();

                // One entry per model and firmware; the federated camera and the LPR unit without a
                // firmware version stay out; the video entry carries its driver.
                var sent = SentReport(host);
                // The two P1375 units share model and firmware, so they produce a single entry.
                var video = Assert.Single(sent["VideoModelFirmwares"]);
                Assert.Equal("P1375", (string)video["ModelName"]);
                Assert.Equal("Axis", (string)video["DriverName"]);
                Assert.Equal("3.5.2", (string)Assert.Single(sent["AccessControlModelFirmwares"])["FirmwareVersion"]);
                Assert.Equal("MR50", (string)Assert.Single(sent["InterfaceModuleModelFirmwares"])["ModelName"]);
                // The only LPR unit has an empty firmware version, so the list is present but
                // empty.
                Assert.Empty(sent["LPRModelFirmwares"]);
                Assert.Equal("1.0", (string)Assert.Single(sent["AccessControlModelPlatforms"])["PlatformVersion"]);
                Assert.Equal("FR", (string)sent["DirectoryLanguage"]);

                // The recommendations came back from the report server and are now stored in the
                // directory.
                var local = LocalReport(host);
                // The federated unit and the LPR unit are missing here too, which leaves three
                // models.
                Assert.Equal(new[] { "MR50", "P1375", "VertX V100" }, local.RecommendedFirmwares.Select(f => f.ModelName).OrderBy(n => n));
                Assert.Contains(local.RecommendedFirmwares, f => f.ModelName == "P1375" && f.EntityType == SCModels.EntityType.Platform_Camera);

                // The online service no longer needs a report from this system: the next pass sends nothing.
                host.Container.Resolve<IReportBusiness>().UpdateRecommendedFirmwareVersion();
                // The count of "firmware" reports is still one, which shows the second pass sent
                // nothing.
                Assert.Single(host.Reports.Received.Where(r => r.Key == "firmware"));
            }
        }

        [Fact]
        public void A_pass_that_cannot_reach_the_online_service_keeps_the_local_recommendations()
        {
            using (var host = new ServiceHost(Directory()))
            {
                // This form skips the check for whether a report is needed, so the pass always
                // runs.
                host.Container.Resolve<IReportBusiness>().UpdateRecommendedFirmwareVersionWithoutIsNeeded();
                // A first pass that succeeds fills the local report with the three models.
                Assert.Equal(3, LocalReport(host).RecommendedFirmwares.Count);

                // Stops the report server, so the next pass cannot reach the online service.
                host.Reports.Dispose();
                host.Container.Resolve<IReportBusiness>().UpdateRecommendedFirmwareVersionWithoutIsNeeded();

                // The failed pass left the stored recommendations as they were.
                Assert.Equal(new[] { "MR50", "P1375", "VertX V100" }, LocalReport(host).RecommendedFirmwares.Select(f => f.ModelName).OrderBy(n => n));
            }
        }

        [Theory]
        [InlineData(false, "5.10.2.0")]
        [InlineData(true, "5.6.0.0")]
        public void Only_a_master_on_a_directory_of_5_7_or_later_asks_for_recommendations(bool isMaster, string version)
        {
            // Each case breaks one rule: the first is not a master, and the second has a directory
            // version of 5.6.0.0.
            using (var host = new ServiceHost(Directory(version), isMaster))
            {
                host.Container.Resolve<IReportBusiness>().UpdateRecommendedFirmwareVersionWithoutIsNeeded();

                // SentReport returns null when no "firmware" body arrived at all.
                Assert.Null(SentReport(host));
                Assert.Empty(LocalReport(host).RecommendedFirmwares);
            }
        }

        [Fact]
        public void A_unit_added_to_the_directory_is_checked_after_the_debounce_and_merged_into_the_local_report()
        {
            using (var host = new ServiceHost(Directory()))
            {
                // A first pass sends the full report, and its recommendations become the local
                // baseline.
                host.Container.Resolve<IReportBusiness>().UpdateRecommendedFirmwareVersion();
                // Entries before this index belong to the first pass. The check below skips them.
                var before = host.Reports.Received.Count;

                // The directory raises UnitAdded; the service hears it through the hub manager it connected at load.
                using (var client = new WebClient())
                {
                    // The token matches the directory's ServerAdminToken, so the server accepts
                    // the request.
                    client.Headers[HttpRequestHeader.Authorization] = "Bearer admin-token";
                    client.Headers[HttpRequestHeader.ContentType] = "application/json";
                    // Adding a unit through the server's API is what makes it raise UnitAdded.
                    client.UploadString(host.Platform.Prefix + "api/units/video", "POST",
                        "{\"Manufacturer\":\"Hanwha\",\"Model\":\"XNV-6080\",\"FirmwareVersion\":\"2.10\"}");
                }

                // Polls once a second for up to 90 seconds, waiting for the debounce and the pass
                // it starts. After a timeout the checks below fail.
                var watch = Stopwatch.StartNew();
                while (!LocalReport(host).RecommendedFirmwares.Any(f => f.ModelName == "XNV-6080") && watch.Elapsed < TimeSpan.FromSeconds(90))
                {
                    Thread.Sleep(1000);
                }

                // Only the new model was sent; the known ones were filtered by the local report, which kept them.
                var sent = host.Reports.Received.Skip(before).Where(r => r.Key == "firmware").Select(r => r.Value).Single();
                // Single requires exactly one "firmware" report after the first pass, and the
                // report must hold only the new model.
                Assert.Equal("XNV-6080", (string)Assert.Single(sent["VideoModelFirmwares"])["ModelName"]);
                Assert.Equal(new[] { "MR50", "P1375", "VertX V100", "XNV-6080" }, LocalReport(host).RecommendedFirmwares.Select(f => f.ModelName).OrderBy(n => n));
            }
        }
    }
}
