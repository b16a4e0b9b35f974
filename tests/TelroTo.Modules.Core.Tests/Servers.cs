using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Newtonsoft.Json.Linq;
using PlatformServer;
using ReportService;
using TelroTo.Business.Model;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Modules.Core.Factories;
using TelroTo.Modules.Core.Providers;

namespace TelroTo.Modules.Core.Tests
{
    /// <summary>
    /// The stand-ins of the directory and of the online services on free ports of this machine, and the
    /// settings and factories that point the Core module at them.
    /// </summary>
    public sealed class Servers : IDisposable
    {
        /// <summary>
        /// Set once per test run. The default directory's first video unit carries these values, so
        /// tests can look the unit up by them.
        /// </summary>
        public static readonly Guid VideoUnitId = Guid.NewGuid();
        public static readonly Guid DriverGuid = Guid.NewGuid();

        public Servers(JObject directory = null)
        {
            Directory = directory ?? DefaultDirectory();
            // The server is given this same JObject, the one tests read through Directory.
            Platform = new PlatformServerStandIn("http://localhost:" + FreePort() + "/", Directory);
            Platform.Start();
            UploadFolder = Path.Combine(Path.GetTempPath(), "CoreTestsUploads", Guid.NewGuid().ToString("N"));
            Reports = new ReportServiceStandIn("http://localhost:" + FreePort() + "/", UploadFolder);
            Reports.Start();
            // SecurityCenterAddress is tested before the EndsWith rule because it also ends in
            // Address. Every other address key goes to the report server, and unknown keys get
            // null.
            Settings = new CoreSettingsProvider(key =>
                key == "SecurityCenterAddress" ? Platform.Prefix :
                key == "RequestTimeoutSeconds" ? "10" :
                key.EndsWith("Address") ? Reports.Prefix : null);
            // Read from the directory so that proxies sign in by default; a test can overwrite it
            // before creating a proxy.
            MasterParameters = new MasterGusParameters(null) { ServerAdminWebToken = (string)Directory["ServerAdminToken"] };
            ProxyFactory = new SecurityCenterProxyFactory(Settings, MasterParameters);
            ReportFactory = new SystemReportServiceFactory(Settings, Obfuscator);
        }

        public static ILogHelperFactory LogHelperFactory { get; } = new LogHelperFactory();
        public static IDataObfuscator Obfuscator { get; } = new DataObfuscator();

        public JObject Directory { get; }
        public PlatformServerStandIn Platform { get; }
        public ReportServiceStandIn Reports { get; }
        public string UploadFolder { get; }
        public ICoreSettingsProvider Settings { get; }
        public MasterGusParameters MasterParameters { get; }
        public SecurityCenterProxyFactory ProxyFactory { get; }
        public SystemReportServiceFactory ReportFactory { get; }

        /// <summary>
        /// Built anew on each call, so a test can edit its own copy without affecting anyone
        /// else's.
        /// </summary>
        public static JObject DefaultDirectory() => JObject.FromObject(new
        {
            ServerAdminToken = "admin-token",
            ServerAdmin = new { Id = Guid.NewGuid(), SecurityCenterVersion = "5.10.2.0", Language = "FR", SystemId = "ABC-123456-654321", CollectionPolicy = "Anonymous" },
            Units = new Dictionary<string, object>
            {
                ["video"] = new object[]
                {
                    new { Id = VideoUnitId.ToString(), Manufacturer = "Axis", Model = "P1375", FirmwareVersion = "10.12.1", Config = new { DriverName = "Axis", DriverGuid, HostedDriverGuid = Guid.Empty } },
                    new { Id = Guid.NewGuid().ToString(), Manufacturer = "Bosch", Model = "Flexidome", FirmwareVersion = "7.80", IsFederated = true }
                },
                ["accesscontrol"] = new object[] { new { Id = Guid.NewGuid().ToString(), Manufacturer = "HID", Model = "VertX V100", FirmwareVersion = "3.5.2" } }
            },
            Users = new object[]
            {
                new { Name = "admin", Token = "token-of-admin", IsAdministrator = true },
                new { Name = "operator", Token = "token-of-operator", IsAdministrator = false }
            }
        });

        /// <summary>
        /// Port 0 makes the system choose a free loopback port. The listener is released at once so
        /// the server started next can bind that port.
        /// </summary>
        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            Platform.Dispose();
            Reports.Dispose();
        }
    }
}
