/*
 * Tests the system reporting module against a directory JObject served by PlatformServerStandIn,
 * with a report server that records each body under a kind key. The tests call the inventory and
 * archiver statistics timer handlers directly instead of waiting for the timers. They also call
 * the diagnostic and data collection business services, then count or inspect what the report
 * server received. The last test builds an installed product entry in the registry and injects it
 * through afterCore.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using TelroTo.Modules.Core.Facades;
using TelroTo.Modules.Core.PackageInstaller;
using TelroTo.Modules.Core.Proxies.SecurityCenterProxy.Models;
using TelroTo.Modules.SystemReporting.Business;
using TelroTo.Modules.SystemReporting.Services;
using Unity;
using Xunit;

namespace TelroTo.Modules.SystemReporting.Tests
{
    public class SystemReportingTests
    {
        /// <summary>
        /// The Archiver role, its agent and the agent's statistics are linked through this id, so
        /// the archiver statistics report finds an agent to read.
        /// </summary>
        private static readonly Guid ArchiverRoleId = Guid.NewGuid();

        /// <summary>
        /// The video unit carries coordinates so a test can check that they are not sent. The
        /// version and policy parameters let a test fail one of the inventory conditions.
        /// </summary>
        private static JObject Directory(string version = "5.10.2.0", string policy = "On") => JObject.FromObject(new
        {
            ServerAdminToken = "admin-token",
            ServerAdmin = new { Id = Guid.NewGuid(), SecurityCenterVersion = version, Language = "EN", SystemId = "ABC-123456-654321", CollectionPolicy = policy },
            Database = new { Name = "Directory", Size = 42 },
            Units = new Dictionary<string, object>
            {
                ["video"] = new object[] { new { Id = Guid.NewGuid().ToString(), Manufacturer = "Axis", Model = "P1375", FirmwareVersion = "10.12.1", Latitude = 45.5, Longitude = -73.6 } },
                ["accesscontrol"] = new object[] { new { Id = Guid.NewGuid().ToString(), Manufacturer = "HID", Model = "VertX V100", FirmwareVersion = "3.5.2" } }
            },
            Roles = new object[] { new { Id = ArchiverRoleId, Name = "Archiver", RoleTypeId = RoleTypeIds.GetRoleTypeId(RoleType.Archiver) } },
            Agents = new object[] { new { Id = "agent-1", RoleId = ArchiverRoleId.ToString(), ServerId = "server-1" } },
            ArchiverStats = new Dictionary<string, object> { ["agent-1"] = new { DiskGroups = new object[0] } }
        });

        /// <summary>
        /// Lists every body received under the given kind, in the order it arrived.
        /// </summary>
        private static List<JToken> Sent(ServiceHost host, string kind) =>
            host.Reports.Received.Where(r => r.Key == kind).Select(r => r.Value).ToList();

        [Fact]
        public void The_scheduled_inventory_report_is_sent_once_with_the_directory_units_and_no_coordinates()
        {
            using (var host = new ServiceHost(Directory()))
            {
                Assert.All(host.Modules, m => Assert.Equal(ModuleState.Loaded, m.State));
                var service = host.Container.Resolve<IInventoryReportService>();

                ((InventoryReportService)service).OnInventoryReportTimerElapsed(null);

                // Assert.Single checks that a single inventory report arrived and returns its
                // body.
                var report = Assert.Single(Sent(host, "inventory"));
                var video = Assert.Single(report["VideoUnits"]);
                Assert.Equal("P1375", (string)video["Model"]);
                // The coordinates count as removed when Latitude is either absent or a JSON null.
                Assert.True(video["Latitude"] == null || video["Latitude"].Type == JTokenType.Null);
                Assert.Equal("VertX V100", (string)Assert.Single(report["AccessControlUnits"])["Model"]);

                // The online service has its report now: the next pass asks and sends nothing.
                ((InventoryReportService)service).OnInventoryReportTimerElapsed(null);
                // The count is still one after the second pass, which shows the report was not
                // sent again.
                Assert.Single(Sent(host, "inventory"));
            }
        }

        [Theory]
        [InlineData(false, "5.10.2.0", "On")]
        [InlineData(true, "5.5.0.0", "On")]
        [InlineData(true, "5.10.2.0", "Off")]
        public void The_inventory_report_is_sent_only_by_a_master_on_5_6_or_later_with_collection_on(bool isMaster, string version, string policy)
        {
            using (var host = new ServiceHost(Directory(version, policy), isMaster))
            {
                ((InventoryReportService)host.Container.Resolve<IInventoryReportService>()).OnInventoryReportTimerElapsed(null);

                // The handler ran, but no inventory body reached the report server.
                Assert.Empty(Sent(host, "inventory"));
            }
        }

        [Fact]
        public void The_scheduled_archiver_statistics_report_is_sent_from_the_archiver_agents()
        {
            using (var host = new ServiceHost(Directory()))
            {
                ((ArchiverStatsReportService)host.Container.Resolve<IArchiverStatsReportService>()).OnArchiverStatsReportTimerElapsed(null);

                // One report is sent, built from the single agent linked to the Archiver role.
                Assert.Single(Sent(host, "archiverstats"));
            }
        }

        [Fact]
        public void The_diagnostic_report_carries_the_diagnostics_of_the_update_service()
        {
            using (var host = new ServiceHost(Directory()))
            {
                var business = host.Container.Resolve<IReportBusiness>();

                // SubmitDiagnosticReport must return true, and the report it sends must hold at
                // least one diagnostic entry.
                Assert.True(business.SubmitDiagnosticReport(business.GetDiagnosticReport()));

                Assert.NotEmpty(Assert.Single(Sent(host, "diagnostic"))["DiagnosticEntries"]);
            }
        }

        [Fact]
        public void Without_the_manifest_certificate_no_product_manifest_is_trusted_and_nothing_is_uploaded()
        {
            // A unique key under HKCU keeps this test's fake installed product apart from real
            // entries and from other runs.
            var keyPath = @"Software\SystemReportingTests\" + Guid.NewGuid().ToString("N");
            var installFolder = Path.Combine(Path.GetTempPath(), "SystemReportingTests", Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(installFolder);
            // The manifest in the install folder has an empty Signature element.
            File.WriteAllText(Path.Combine(installFolder, "dataCollectionManifest_signed.xml"), "<DataCollectionManifest><Signature /></DataCollectionManifest>");
            // The product subkey is named with a GUID in braces, under the test key, with the
            // values that InstalledPackageRegistry reads.
            using (var product = Registry.CurrentUser.CreateSubKey(keyPath + @"\{" + Guid.NewGuid() + "}"))
            {
                product.SetValue("DisplayName", "Lantedor Security Center");
                product.SetValue("DisplayVersion", "5.10.2.0");
                product.SetValue("Publisher", "Lantedor Inc.");
                product.SetValue("InstallLocation", installFolder);
            }
            try
            {
                // The registry is given a function that opens the test key, so it only sees the
                // fake product.
                var registry = new InstalledPackageRegistry(() => Registry.CurrentUser.OpenSubKey(keyPath));
                // The facade is replaced right after CoreModule initializes, so the data
                // collection module resolves this facade instead of Core's.
                using (var host = new ServiceHost(Directory(), afterCore: c => c.RegisterInstance<IUpdaterServiceFacade>(new UpdaterServiceFacade(registry))))
                {
                    Assert.All(host.Modules, m => Assert.Equal(ModuleState.Loaded, m.State));
                    // Confirms the facade sees exactly this product in the test folder. Any
                    // trailing '/' on the Uri path is trimmed before the comparison.
                    Assert.Equal(installFolder, Assert.Single(host.Container.Resolve<IUpdaterServiceFacade>().GetInstalledProducts()).InstallLocation.LocalPath.TrimEnd('/'));

                    // Submit runs the data collection pass for the installed products.
                    host.Container.Resolve<IDataCollectionBusiness>().Submit();

                    // The manifest was not accepted, so no upload request reached the report
                    // server.
                    Assert.Empty(Sent(host, "upload-request"));
                }
            }
            finally
            {
                // The finally block removes the registry key tree and the temp folder even when an
                // assertion fails.
                Registry.CurrentUser.DeleteSubKeyTree(keyPath);
                System.IO.Directory.Delete(installFolder, true);
            }
        }
    }
}
