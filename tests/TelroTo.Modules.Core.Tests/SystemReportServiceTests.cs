/*
 * Calls report service clients from Servers.ReportFactory against the local report server. It
 * checks whether a machine report is still needed before and after one is submitted, how the
 * factory's token behaves when the server restarts, and how a firmware report is answered with
 * recommendations per kind of unit.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using TelroTo.Common;
using TelroTo.Modules.Core.Factories;
using TelroTo.Modules.Core.Proxies.SystemReportProxy.Models;
using Xunit;

namespace TelroTo.Modules.Core.Tests
{
    public class SystemReportServiceTests
    {
        [Fact]
        public void A_report_is_needed_until_it_is_submitted()
        {
            using (var servers = new Servers())
            {
                var service = servers.ReportFactory.GetSystemReportService();
                Assert.True(service.IsMachineReportNeeded("sid-hash", "name-hash"));

                Assert.True(service.SubmitMachineReport(new MachineReport { MachineNameHash = "name-hash" }));

                // A new client from the factory also sees the report as submitted. The inventory
                // report, which was never sent, is still needed.
                Assert.False(servers.ReportFactory.GetSystemReportService().IsMachineReportNeeded("sid-hash", "name-hash"));
                Assert.True(service.IsInventoryReportNeeded("system-hash"));
                // The server keeps each received report under its kind; the machine report holds
                // the name hash exactly as it was sent.
                Assert.Equal("name-hash", (string)servers.Reports.Received.Single(r => r.Key == "machine").Value["MachineNameHash"]);
            }
        }

        [Fact]
        public void A_refused_token_is_an_http_401_and_a_reset_token_gets_a_new_one()
        {
            using (var servers = new Servers())
            {
                // This first call makes the factory obtain a token from the first server.
                servers.ReportFactory.GetSystemReportService().GetApiVersion();
                // Created before the first server is disposed and started only afterwards, because
                // both use the same prefix.
                using (var restarted = new ReportService.ReportServiceStandIn(servers.Reports.Prefix, servers.UploadFolder))
                {
                    // The report service forgot the token it gave (restarted on the same address).
                    servers.Reports.Dispose();
                    restarted.Start();

                    // The factory still offers the old token, and the refusal surfaces as an
                    // HttpException with code 401.
                    var exception = Assert.Throws<HttpException>(() => servers.ReportFactory.GetSystemReportService().GetApiVersion());
                    Assert.Equal(401, exception.GetHttpCode());

                    // After ResetToken, the next client gets a fresh token and the call returns
                    // the server's ApiVersion.
                    servers.ReportFactory.ResetToken();
                    Assert.Equal(ReportService.ReportServiceStandIn.ApiVersion, servers.ReportFactory.GetSystemReportService().GetApiVersion());
                }
            }
        }

        [Fact]
        public void Firmware_recommendations_are_returned_per_kind_of_unit()
        {
            using (var servers = new Servers())
            {
                var report = new FirmwareReport
                {
                    DirectoryLanguage = "FR",
                    VideoModelFirmwares = new List<ModelFirmware> { new ModelFirmware { Manufacturer = "Axis", ModelName = "P1375", FirmwareVersion = "10.12.1" } },
                    LPRModelPlatforms = new List<ModelPlatform> { new ModelPlatform { Manufacturer = "Sharp", ModelName = "AutoVu", PlatformVersion = "12.1" } }
                };

                var recommendations = servers.ReportFactory.GetSystemReportService().GetRecommendedFirmwareReport(report);

                var firmware = Assert.Single(recommendations.VideoRecommendedFirmwares);
                Assert.Equal("P1375", firmware.ModelName);
                Assert.Equal("10.12.1", firmware.OriginalFirmwareVersion);
                // No access control models were sent, so the list is empty rather than null.
                Assert.Empty(recommendations.AccessControlRecommendedFirmwares);
                Assert.Equal("12.1", Assert.Single(recommendations.LPRRecommendedPlatforms).OriginalPlatformVersion);
                Assert.Equal("FR", recommendations.FallbackLanguage);
            }
        }
    }
}
