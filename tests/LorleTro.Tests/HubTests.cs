using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using TelroTo.Business;
using TelroTo.Business.Factories;
using SlaveEnrollmentRequest = TelroTo.Business.Model.SlaveEnrollmentRequest;
using SlaveEnrollmentState = TelroTo.Business.Model.SlaveEnrollmentState;
using TelroTo.OnlineServiceProxy;
using TelroTo.OnlineServiceProxy.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using Microsoft.AspNet.SignalR.Client;
using Newtonsoft.Json.Linq;
using TelroTo.Business.Helpers;
using TelroTo.Business.Model.Alerts;
using TelroTo.Business.Model.MasterMessages;
using TelroTo.Business.Model.ServiceOptions;
using TelroTo.Business.SignalRProxy;
using TelroTo.Common;
using TelroTo.Common.Constants;
using TelroTo.Common.Helpers;
using Unity;
using Xunit;
using GusState = TelroTo.Business.Model.SignalR.GusState;

namespace LorleTro.Tests
{
    /// <summary>
    /// The update service started as a console program (the master: its master parameters say so,
    /// and its password is set), with a self-signed certificate bound to its HTTPS port the way
    /// Mono's HttpListener reads it; the other side are slave services (LorleTro again, see
    /// <see cref="StartSlave"/>) and the test process: slaves (017's MasterSignalRProxy and master
    /// client from LorleTro's container) and web and legacy clients.
    /// </summary>
    public class RunningServiceFixture : IDisposable
    {
        public const string Password = "master-secret";

        private readonly Process _process;
        private readonly StringBuilder _output = new StringBuilder();

        public RunningServiceFixture()
        {
            Folder = Path.Combine(Path.GetTempPath(), "lorletro-hubs-" + Guid.NewGuid().ToString("N"));
            var listenerFolder = Directory.CreateDirectory(Path.Combine(Folder, ".mono", "httplistener")).FullName;
            Run("makecert", "-r -n CN=localhost -sv 4595.pvk 4595.cer", listenerFolder);
            // The slave services trust it (cert-sync takes PEM).
            Run("openssl", $"x509 -inform der -in '{listenerFolder}/4595.cer' -out master.pem", Folder);
            ClientCertificate = MakeCertificate(Folder, "slave", "clientAuth");
            // The master's certificate is self-signed: this client trusts it.
            ServicePointManager.ServerCertificateValidationCallback = (s, c, ch, e) => true;
            var data = Directory.CreateDirectory(GlobalConstants.GetProgramDataFolderUpdaterService()).FullName;
            File.WriteAllText(Path.Combine(data, GlobalConstants.PROGRAM_DATA_MASTER_PARAMETERS_FILE), "<MasterGusParameters><IsMaster>true</IsMaster></MasterGusParameters>");
            PasswordHash = Protection.CreateNonDecryptableHash(Password);
            File.WriteAllText(Path.Combine(data, GlobalConstants.PROGRAM_DATA_PARAMETERS_FILE),
                $"<UpdaterServiceParameters><Password>{PasswordHash}</Password></UpdaterServiceParameters>");

            var running = new ManualResetEventSlim();
            _process = ServiceConsoleTests.StartConsole(_output, running, Folder);
            if (!running.Wait(TimeSpan.FromSeconds(90)))
            {
                Dispose();
                throw new InvalidOperationException("no \"Service running\": " + Output);
            }

            Container = UnityConfig.GetConfiguredContainer();
            ProxyFactory = Container.Resolve<IMasterSignalRProxyFactory>();
        }

        public string Folder { get; }
        public string PasswordHash { get; }
        public X509Certificate2 ClientCertificate { get; }
        public IUnityContainer Container { get; }
        public IMasterSignalRProxyFactory ProxyFactory { get; }
        public string Output { get { lock (_output) return _output.ToString(); } }

        private static void Run(string program, string arguments, string folder)
        {
            using (var process = Process.Start(new ProcessStartInfo(program, arguments) { WorkingDirectory = folder, UseShellExecute = false, RedirectStandardOutput = true }))
            {
                process.StandardOutput.ReadToEnd();
                process.WaitForExit();
            }
        }

        /// <summary>
        /// A self-signed certificate for the given extended key usages, in folder/name.pfx (password
        /// "secret", in the PKCS#12 encryption Mono reads).
        /// </summary>
        public static X509Certificate2 MakeCertificate(string folder, string name, string usages)
        {
            Run("openssl", $"req -x509 -newkey rsa:2048 -nodes -keyout {name}.key -out {name}.crt -subj /CN={name} -days 2 -addext extendedKeyUsage={usages}", folder);
            Run("openssl", $"pkcs12 -export -in {name}.crt -inkey {name}.key -out {name}.pfx -passout pass:secret -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1", folder);
            return new X509Certificate2(Path.Combine(folder, name + ".pfx"), "secret");
        }

        /// <summary>
        /// Starts a slave service beside the master, as the README says: in its own mount and host
        /// name namespaces, with its own data folder (its parameters name this master, its GusId and
        /// its GUS certificate), machine store (that certificate, with its private key) and web port,
        /// trusting the master's certificate.
        /// </summary>
        public SlaveService StartSlave() => new SlaveService(Folder);

        /// <summary>F12, again each second (a key that comes while the console is being set up is lost), then a kill after a minute.</summary>
        internal static void Stop(Process process)
        {
            for (var i = 0; i < 60 && !process.HasExited; i++)
            {
                process.StandardInput.Write("\u001b[24~");
                process.StandardInput.Flush();
                process.WaitForExit(1000);
            }
            if (!process.HasExited) process.Kill();
        }

        public void Dispose()
        {
            Stop(_process);

            // The engine tests want a service that is not the master.
            File.Delete(Path.Combine(GlobalConstants.GetProgramDataFolderUpdaterService(), GlobalConstants.PROGRAM_DATA_MASTER_PARAMETERS_FILE));
            Directory.Delete(Folder, true);
        }
    }

    /// <summary>A LorleTro slave service (see <see cref="RunningServiceFixture.StartSlave"/>), stopped on Dispose.</summary>
    public sealed class SlaveService : IDisposable
    {
        private Process _process;
        private readonly StringBuilder _output = new StringBuilder();
        private readonly string _parameters;
        private readonly string _folder;

        /// <summary>The Lantedor products in the slave's machine registry, by uninstall key: display name and version.</summary>
        private static readonly Dictionary<string, (string Name, string Version)> Products = new Dictionary<string, (string Name, string Version)>
        {
            ["patroller"] = ("Lantedor AutoVu Patroller 6.1", "6.1.2.3"),
            ["gus"] = ("Lantedor Update Service", "5.12.0.1"),
            ["sam"] = ("Lantedor System Availability Monitor Agent", "2.7.0.9"),
            ["svcp"] = ("Lantedor StreamVault Control Panel", "3.1.0.4"),
            ["sc"] = ("Lantedor Security Center 5.10", "5.10.2.0"),
        };

        public SlaveService(string masterFolder)
        {
            GusId = "slave-" + Guid.NewGuid().ToString("N");
            var folder = _folder = Directory.CreateDirectory(Path.Combine(masterFolder, GusId)).FullName;
            // What it has to report: the products found installed (its own machine registry) and a compatibility alert.
            foreach (var product in Products)
            {
                var uninstall = Directory.CreateDirectory(Path.Combine(folder, @"registry/LocalMachine/software/microsoft/windows/currentversion/uninstall", product.Key)).FullName;
                File.WriteAllText(Path.Combine(uninstall, "values.xml"), $"<values><value name=\"DisplayName\" type=\"string\">{product.Value.Name}</value>" +
                    $"<value name=\"DisplayVersion\" type=\"string\">{product.Value.Version}</value></values>");
            }
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(folder, "data", "Cache")).FullName, "CompatibilityAlertList.xml"),
                "<CompatibilityAlertList version=\"1\"><Items><CompatibilityAlert><Message>Patroller 6.1 is not compatible</Message><Level>Warning</Level></CompatibilityAlert></Items></CompatibilityAlertList>");
            Directory.CreateDirectory(Path.Combine(folder, "mono"));
            // A GUS certificate: Server and Client Authentication.
            var certificate = RunningServiceFixture.MakeCertificate(folder, "gus", "serverAuth,clientAuth");
            _parameters = Path.Combine(folder, "data", GlobalConstants.PROGRAM_DATA_PARAMETERS_FILE);
            File.WriteAllText(_parameters, "<UpdaterServiceParameters><SerializerVersion>2</SerializerVersion>" +
                $"<UniqueIdentifier>{GusId}</UniqueIdentifier><CertificateThumbprint>{certificate.Thumbprint}</CertificateThumbprint>" +
                "<MasterGus><Address>localhost</Address></MasterGus></UpdaterServiceParameters>");
            var bin = AppDomain.CurrentDomain.BaseDirectory;
            var binConfig = Path.Combine(bin, "LorleTro.exe.config");
            var config = XDocument.Load(binConfig);
            config.Root.Element("appSettings").Elements().Single(e => (string)e.Attribute("key") == "WebApiPort").SetAttributeValue("value", "4596");
            config.Save(Path.Combine(folder, "LorleTro.exe.config"));
            File.WriteAllText(Path.Combine(folder, "start.sh"), string.Join("\n",
                "set -e; exec 2>&1",
                $"hostname {GusId}",
                "mount --bind data \"" + GlobalConstants.GetProgramDataFolderUpdaterService() + "\"",
                "mount --bind mono /usr/share/.mono",
                "export MONO_REGISTRY_PATH=\"$PWD/registry\"",
                $"mount --bind LorleTro.exe.config '{binConfig}'",
                "certmgr -add -c -m -p secret My gus.pfx > /dev/null",
                "cert-sync ../master.pem > /dev/null",
                $"cd '{bin}'",
                "exec script \"$@\""));
            Start();
        }

        /// <summary>Stops the service and starts it again.</summary>
        public void Restart()
        {
            RunningServiceFixture.Stop(_process);
            Start();
        }

        private void Start()
        {
            var running = new ManualResetEventSlim();
            _process = ServiceConsoleTests.StartConsole(_output, running, _folder, _folder);
            if (!running.Wait(TimeSpan.FromSeconds(90)))
            {
                Dispose();
                throw new InvalidOperationException("no \"Service running\": " + Output);
            }
        }

        public string GusId { get; }
        public string Output { get { lock (_output) return _output.ToString(); } }

        /// <summary>A value of the slave's saved parameters, or null while the file is being written.</summary>
        public string Saved(string name)
        {
            try
            {
                return XDocument.Parse(HubTests.Read(_parameters)).Root.Element(name)?.Value;
            }
            catch (XmlException)
            {
                return null;
            }
        }

        public void Dispose() => RunningServiceFixture.Stop(_process);
    }

    public class HubTests : IClassFixture<RunningServiceFixture>
    {
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(20);
        private readonly RunningServiceFixture _service;

        public HubTests(RunningServiceFixture service)
        {
            _service = service;
        }

        private (IMasterSignalRProxy proxy, BlockingCollection<Message> messages) Slave(string gusId)
        {
            var messages = new BlockingCollection<Message>();
            var proxy = _service.ProxyFactory.GetMasterSignalRProxy(new MasterSignalRProxyOptions
            {
                MasterAddress = "localhost",
                GusId = gusId,
                ClientCertificate = _service.ClientCertificate
            });
            proxy.ExecuteMessageEvent += (s, e) => messages.Add(e.Message);
            proxy.Start();
            return (proxy, messages);
        }

        [Fact]
        public void A_slave_is_known_to_the_master_by_its_GusId_and_one_without_it_is_refused()
        {
            var (proxy, messages) = Slave("slave-" + Guid.NewGuid());
            using (proxy)
            {
                // The master's engine tells the slave it knows its enrolment state: it has no record of it.
                Assert.True(messages.TryTake(out var message, Wait), "no message from the master: " + _service.Output);
                Assert.Equal(SlaveEnrollmentState.Refused, Assert.IsType<EnrollmentStateMessage>(message).EnrollmentState);
                Assert.True(proxy.IsConnected());
            }

            using (var anonymous = new HubConnection("https://localhost:4595/"))
            {
                anonymous.CreateHubProxy("Master");
                Assert.ThrowsAny<Exception>(() => anonymous.Start().Wait(Wait));
                Assert.NotEqual(ConnectionState.Connected, anonymous.State);
            }
        }

        [Fact]
        public void A_disconnect_reaches_the_master_which_then_serves_the_waiting_connection_of_that_slave()
        {
            var gusId = "slave-" + Guid.NewGuid();
            var (first, firstMessages) = Slave(gusId);
            using (first)
            {
                Assert.True(firstMessages.TryTake(out _, Wait), "no message to the first connection: " + _service.Output);
                var (second, secondMessages) = Slave(gusId);
                using (second)
                {
                    // The wrapper keeps the second connection behind the first while the first is up.
                    Assert.False(secondMessages.TryTake(out _, TimeSpan.FromSeconds(3)));
                    first.Stop();
                    Assert.True(secondMessages.TryTake(out var message, Wait), "the disconnect did not reach the master: " + _service.Output);
                    Assert.IsType<EnrollmentStateMessage>(message);
                }
            }
        }

        [Fact]
        public void Web_and_legacy_clients_are_told_the_service_state_and_a_hub_call_of_no_method_fails()
        {
            var pushed = new BlockingCollection<string>();
            using (var web = new HubConnection("http://localhost:4594/"))
            using (var legacy = new HubConnection("http://localhost:4594/", new Dictionary<string, string> { { "connectionType", "7" } }))
            {
                var webHub = web.CreateHubProxy("Web");
                webHub.On<JObject>("gusState", state => pushed.Add("web gusState"));
                var legacyHub = legacy.CreateHubProxy("SignalrHub");
                legacyHub.On<int>("setServiceState", state => pushed.Add("legacy setServiceState " + state));
                Assert.True(web.Start().Wait(Wait));
                Assert.True(legacy.Start().Wait(Wait));

                var seen = new HashSet<string>();
                while (seen.Count < 2 && pushed.TryTake(out var item, Wait)) seen.Add(item);
                Assert.Contains("web gusState", seen);
                Assert.Contains("legacy setServiceState 1", seen);

                var error = Assert.ThrowsAny<AggregateException>(() => webHub.Invoke("noSuchMethod").Wait(Wait));
                Assert.Contains("noSuchMethod", error.GetBaseException().Message);
            }
        }

        /// <summary>A file's text, or nothing while there is none.</summary>
        internal static string Read(string file)
        {
            try
            {
                return File.ReadAllText(file);
            }
            catch (IOException)
            {
                return "";
            }
        }

        /// <summary>The master's saved record of a slave (Cache/SlaveList.xml), or null while there is none.</summary>
        private static XElement SavedSlave(string gusId)
        {
            try
            {
                return XDocument.Parse(Read(Path.Combine(GlobalConstants.CacheFolderPath, "SlaveList.xml"))).Descendants("Slave").SingleOrDefault(s => (string)s.Element("Id") == gusId);
            }
            catch (XmlException)
            {
                return null;
            }
        }

        /// <summary>The operator approves a slave connected to the master's hub, with the service password.</summary>
        private static void Approve(string gusId)
        {
            using (var client = new HttpClient(new HttpClientHandler { ServerCertificateCustomValidationCallback = (m, c, ch, e) => true }))
            {
                client.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", "ScAuthentication " + RunningServiceFixture.Password);
                Assert.Equal(HttpStatusCode.OK, client.PostAsync($"https://localhost:4595/Web/Enrollments/Slaves/{gusId}/Approve", null).Result.StatusCode);
            }
        }

        /// <summary>017's client of the master, as a slave's SlaveBusiness builds it.</summary>
        private IMasterService Master(string gusId, X509Certificate2 certificate)
        {
            var options = new MasterServiceOptions { BaseAddress = new Uri("https://localhost:4595/"), GusId = gusId, ClientCertificate = certificate };
            var validators = new List<ICertificateValidator> { _service.Container.Resolve<ICertificateValidatorFactory>().GetPinCertificateValidator(options) };
            return _service.Container.Resolve<IMasterServiceFactory>().GetMasterService(options, validators);
        }

        [Fact]
        public void A_slave_service_enrols_at_its_start_with_its_GUS_certificate_and_the_master_keeps_its_request()
        {
            using (var slave = _service.StartSlave())
            {
                Assert.True(SpinWait.SpinUntil(() => slave.Saved("EnrollmentState") == "Pending", Wait), slave.Output + _service.Output);
                var requests = Path.Combine(GlobalConstants.CacheFolderPath, "SlaveEnrollmentRequestList.xml");
                Assert.True(SpinWait.SpinUntil(() => Read(requests).Contains(slave.GusId), Wait), _service.Output);
            }
        }

        /// <summary>
        /// The operator approves a slave service connected to the master's hub (with the service
        /// password only); the approval reaches the slave, its hub session is then authenticated and
        /// the master pushes it its configuration, which carries the master's service password.
        /// </summary>
        [Fact]
        public void An_approved_slave_service_is_authenticated_on_the_hub_and_applies_the_configuration_its_master_pushes()
        {
            using (var slave = _service.StartSlave())
            using (var client = new HttpClient(new HttpClientHandler { ServerCertificateCustomValidationCallback = (m, c, ch, e) => true }))
            {
                Assert.True(SpinWait.SpinUntil(() => slave.Output.Contains("Connected to Master"), Wait), slave.Output + _service.Output);
                var approve = $"https://localhost:4595/Web/Enrollments/Slaves/{slave.GusId}/Approve";
                Assert.Equal(HttpStatusCode.Unauthorized, client.PostAsync(approve, null).Result.StatusCode);
                client.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", "ScAuthentication " + RunningServiceFixture.Password);
                Assert.Equal(HttpStatusCode.OK, client.PostAsync(approve, null).Result.StatusCode);

                Assert.True(SpinWait.SpinUntil(() => slave.Saved("EnrollmentState") == "Approved", Wait), slave.Output);
                Assert.True(SpinWait.SpinUntil(() => slave.Saved("Password") == _service.PasswordHash, Wait), slave.Output + _service.Output);
            }
        }

        /// <summary>
        /// A slave whose certificate carries extensions but not the Client Authentication EKU enrols
        /// through the master's enrolment route (017's master client, as the slave's SlaveBusiness
        /// calls it): the certificate reaches the master's engine, which refuses it and keeps no
        /// record of the slave, so the approval route finds none.
        /// </summary>
        [Fact]
        public void A_slave_whose_certificate_lacks_the_Client_Authentication_EKU_is_refused()
        {
            var gusId = "slave-" + Guid.NewGuid();
            var certificate = RunningServiceFixture.MakeCertificate(_service.Folder, "server-only", "serverAuth");
            Assert.ThrowsAny<Exception>(() => Master(gusId, certificate).Enroll(new SlaveEnrollmentRequest { GusId = gusId, Name = "slave" }));
            Assert.True(SpinWait.SpinUntil(() => _service.Output.Contains("Client Certificate should contain EKU"), Wait), _service.Output);

            using (var client = new HttpClient(new HttpClientHandler { ServerCertificateCustomValidationCallback = (m, c, ch, e) => true }))
            {
                client.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", "ScAuthentication " + RunningServiceFixture.Password);
                var approve = $"https://localhost:4595/Web/Enrollments/Slaves/{gusId}/Approve";
                Assert.Equal(HttpStatusCode.InternalServerError, client.PostAsync(approve, null).Result.StatusCode);
                Assert.True(SpinWait.SpinUntil(() => _service.Output.Contains("machine was not found"), Wait), _service.Output);
            }
        }

        /// <summary>
        /// An approved slave service that starts again sends its master what it holds as its connection
        /// comes up: its state, its products (a Patroller found installed) and its alerts (a compatibility
        /// alert). The master keeps them with its record of the slave (what its GetSlave gives, which it
        /// pushes to its web clients) and saves the products and alerts in its slave list.
        /// </summary>
        [Fact]
        public void An_approved_slave_service_sends_its_state_products_and_alerts_to_its_master_when_its_connection_comes_up()
        {
            using (var slave = _service.StartSlave())
            using (var web = new HubConnection("http://localhost:4594/"))
            {
                Assert.True(SpinWait.SpinUntil(() => slave.Output.Contains("Connected to Master"), Wait), slave.Output + _service.Output);
                Approve(slave.GusId);
                Assert.True(SpinWait.SpinUntil(() => slave.Saved("EnrollmentState") == "Approved", Wait), slave.Output);
                var records = new ConcurrentQueue<JObject>();
                web.CreateHubProxy("Web").On<JObject, JToken>("slave", (record, operation) => records.Enqueue(record));
                Assert.True(web.Start().Wait(Wait));

                // Its products are found before the connection comes up, and pushed only then.
                slave.Restart();
                Assert.True(SpinWait.SpinUntil(() => SavedSlave(slave.GusId)?.Element("Products")?.Element("LantedorProduct") != null
                    && SavedSlave(slave.GusId).Element("Alerts")?.Element("Alert")?.Element("Message")?.Value == "Patroller 6.1 is not compatible", TimeSpan.FromSeconds(40)), slave.Output + _service.Output);
                // Each product found installed is one of the slave's products, with its version.
                var products = SavedSlave(slave.GusId).Element("Products").Elements().ToDictionary(p => p.Element("Id").Value, p => p.Element("Version").Value);
                Assert.Equal(new Dictionary<string, string>
                {
                    [ProductIds.Patroller.ToString()] = "6.1.2.3",
                    [ProductIds.LorleTro.ToString()] = "5.12.0.1",
                    [ProductIds.SystemAvailabilityMonitor.ToString()] = "2.7.0.9",
                    [ProductIds.StreamvaultControlPanel.ToString()] = "3.1.0.4",
                    [ProductIds.SecurityCenter.ToString()] = "5.10.2.0",
                }, products);
                Assert.True(SpinWait.SpinUntil(() => records.Any(record => (string)record["Id"] == slave.GusId && (int)record["AlertCount"] == 1
                    && (int?)record.SelectToken("State.UpdateState") == (int)UpdateServiceState.Idle), Wait), string.Join("\n", records));
            }
        }

        /// <summary>
        /// A slave's report is heard only from a slave the master has approved, by the certificate the
        /// master holds for it and under its own id: a pending slave's state and alerts, and an approved
        /// slave's alerts under the pending slave's id, are refused and change nothing, while the approved
        /// slave's own alerts are kept.
        /// </summary>
        [Fact]
        public void A_report_from_a_slave_that_is_not_approved_or_that_names_another_slave_is_refused_and_changes_nothing()
        {
            var approved = "slave-" + Guid.NewGuid();
            var pending = "slave-" + Guid.NewGuid();
            var pendingCertificate = RunningServiceFixture.MakeCertificate(_service.Folder, "pending", "clientAuth");
            Assert.Equal(SlaveEnrollmentState.Pending, Master(pending, pendingCertificate).Enroll(new SlaveEnrollmentRequest { GusId = pending, Name = "pending" }));
            Master(approved, _service.ClientCertificate).Enroll(new SlaveEnrollmentRequest { GusId = approved, Name = "approved" });
            var (proxy, messages) = Slave(approved);
            using (proxy)
            {
                Assert.True(messages.TryTake(out _, Wait), "no message from the master: " + _service.Output);
                Approve(approved);
                var refused = new[] { new Alert { Message = "refused", Level = AlertLevel.Warning } };
                Assert.Contains("403", Assert.ThrowsAny<Exception>(() => Master(pending, pendingCertificate).SendGusState(new GusState { UpdateState = UpdateServiceState.Busy })).Message);
                Assert.Contains("403", Assert.ThrowsAny<Exception>(() => Master(pending, pendingCertificate).SendAlerts(refused)).Message);
                Assert.Contains("403", Assert.ThrowsAny<Exception>(() => Master(pending, _service.ClientCertificate).SendAlerts(refused)).Message);
                Master(approved, _service.ClientCertificate).SendAlerts(new[] { new Alert { Message = "kept", Level = AlertLevel.Warning } });

                Assert.True(SpinWait.SpinUntil(() => SavedSlave(approved)?.Element("Alerts")?.Element("Alert")?.Element("Message")?.Value == "kept", Wait), _service.Output);
                Assert.Empty(SavedSlave(pending).Element("Alerts").Elements());
                Assert.DoesNotContain("refused", Read(Path.Combine(GlobalConstants.CacheFolderPath, "SlaveList.xml")));
            }
        }
    }
}
