/*
 * Tests InstallationBusiness.GetLatestInstallationResults and MobileInstallerValidator using Fake
 * proxies, with null for collaborators the test passes nothing for. The first test feeds stored
 * requests through a faked serializer and checks filtering and ordering. The second builds a
 * temporary install folder whose mobile server configuration names a live loopback port, and
 * expects exactly one validation failure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using TelroTo.Business.Configurations;
using TelroTo.Business.Helpers;
using TelroTo.Business.Installers;
using TelroTo.Business.InstallerValidators;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Helpers;
using TelroTo.Business.Model.Items;
using TelroTo.Common.Helpers;
using TelroTo.Common.Resources;
using Xunit;

namespace TelroTo.Business.Tests
{
    /// <summary>Installation results as the web page reads them after installs (and after a reboot).</summary>
    public class InstallationTests
    {
        /// <summary>
        /// Builds a request with the given timestamp and items numbered 1 to items; passing 0 gives
        /// an empty Items list, the case the latest-results call is expected to drop.
        /// </summary>
        private static InstallationRequest Request(DateTime timestamp, int items)
            => new InstallationRequest
            {
                Timestamp = timestamp,
                Items = new GpackItems { Items = Enumerable.Range(1, items).Select(i => new GpackItem { Id = i, Name = "item" + i }).ToList() }
            };

        [Fact]
        public void The_latest_results_leave_out_empty_requests_and_come_oldest_first()
        {
            var older = Request(DateTime.UtcNow.AddDays(-2), 1);
            var newer = Request(DateTime.UtcNow.AddDays(-1), 2);
            // The list is out of order and holds an empty request and a null entry, so one
            // assertion covers both filtering and sorting: the expected result is older (two days
            // back), then newer (one day back).
            var stored = new InstallationRequests
            {
                InstallationRequestsList = new List<InstallationRequest> { newer, Request(DateTime.UtcNow, 0), older, null }
            };
            var serializer = new Fake<IInstallationRequestSerializer>().On("DeserializeInstallationResults", _ => stored);

            // Only the serializer is given behaviour; the other collaborators are bare fakes
            // returning defaults, or null, so the test relies on the call reaching only the
            // deserialization.
            var business = new InstallationBusiness(new Fake<IGpackItemInstallerManager>().Object, new Fake<IGpackItemProgressManager>().Object,
                null, null, serializer.Object, new Fake<IGpackItemsJanitor>().Object, null, null, null,
                new Fake<IUpdaterServiceParameters>().Object, TestSupport.Logs, new Fake<IDataObfuscator>().Object, null, null, null);

            var results = business.GetLatestInstallationResults();

            Assert.Equal(new[] { older, newer }, results.InstallationRequestsList);
        }

        [Fact]
        public void A_mobile_server_installed_with_its_service_stopped_fails_validation()
        {
            var folder = Path.Combine(Path.GetTempPath(), "MobileValidation." + Guid.NewGuid());
            Directory.CreateDirectory(folder);
            // Port 0 lets the OS pick a free loopback port, and the listener keeps it open while
            // the validator reads the configuration that names it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                var port = ((IPEndPoint)listener.LocalEndpoint).Port;
                File.WriteAllText(Path.Combine(folder, "Lantedor.Mobile.Server.exe.gconfig"),
                    $"<configuration><gNetServer gNetServerPort=\"{port}\" webServerPort=\"{port}\" /></configuration>");
                var registry = new Fake<IRegistryManager>()
                    .On("GetProductVersionByProductName", _ => new Version(5, 7))
                    .On("GetProductInstalledLocationByProductName", _ => folder);
                // Echoes its first argument, so the configuration folder is the install location
                // the registry fake reports.
                var folders = new Fake<IMobileConfigurationFolderManager>().On("GetConfigurationFolderPath", a => a[0]);
                // The service manager fake answers every call with its return type's default,
                // which is the stopped-service situation the test name describes.
                var validator = new MobileInstallerValidator(new Fake<IServiceManager>().Object, new XmlManager(), registry.Object,
                    new GpackItem { Version = new Version(5, 7) }, TestSupport.Logs, folders.Object);

                var failure = Assert.Single(validator.Validate("Lantedor Security Center Mobile Server 5.7").Validations);
                Assert.Equal(CommonResources.STE_INSTALL_FAILED_TO_START_LANTEDOR_SERVICE, failure.Message);
            }
            finally
            {
                listener.Stop();
                Directory.Delete(folder, true);
            }
        }
    }
}
