using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using TelroTo.Business;
using TelroTo.Business.Factories;
using SlaveEnrollmentRequest = TelroTo.Business.Model.SlaveEnrollmentRequest;
using SlaveEnrollmentState = TelroTo.Business.Model.SlaveEnrollmentState;
using TelroTo.OnlineServiceProxy.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using Microsoft.AspNet.SignalR.Client;
using Newtonsoft.Json.Linq;
using TelroTo.Business.Helpers;
using TelroTo.Business.Model.MasterMessages;
using TelroTo.Business.Model.ServiceOptions;
using TelroTo.Business.SignalRProxy;
using TelroTo.Common.Constants;
using TelroTo.Common.Helpers;
using Unity;
using Xunit;

namespace LorleTro.Tests
{
    /// <summary>
    /// The update service started as a console program (the master: its master parameters say so,
    /// and its password is set), with a self-signed certificate bound to its HTTPS port the way
    /// Mono's HttpListener reads it; the test process is the other side: slaves (017's
    /// MasterSignalRProxy from LorleTro's container) and web and legacy clients.
    /// </summary>
    public class RunningServiceFixture : IDisposable
    {
        public const string Password = "master-secret";

        private readonly Process _process;
        private readonly StringBuilder _output = new StringBuilder();

        public RunningServiceFixture()
        {
            var folder = Path.Combine(Path.GetTempPath(), "lorletro-hubs-" + Guid.NewGuid().ToString("N"));
            var listenerFolder = Directory.CreateDirectory(Path.Combine(folder, ".mono", "httplistener")).FullName;
            MakeCertificate("-r -n CN=localhost -sv 4595.pvk 4595.cer", listenerFolder);
            MakeCertificate("-r -n CN=slave -p12 slave.pfx secret slave.cer", folder);
            ClientCertificate = new X509Certificate2(Path.Combine(folder, "slave.pfx"), "secret");
            // The master's certificate is self-signed: this client trusts it.
            ServicePointManager.ServerCertificateValidationCallback = (s, c, ch, e) => true;
            var data = Directory.CreateDirectory(GlobalConstants.GetProgramDataFolderUpdaterService()).FullName;
            File.WriteAllText(Path.Combine(data, GlobalConstants.PROGRAM_DATA_MASTER_PARAMETERS_FILE), "<MasterGusParameters><IsMaster>true</IsMaster></MasterGusParameters>");
            File.WriteAllText(Path.Combine(data, GlobalConstants.PROGRAM_DATA_PARAMETERS_FILE),
                $"<UpdaterServiceParameters><Password>{Protection.CreateNonDecryptableHash(Password)}</Password></UpdaterServiceParameters>");

            var running = new ManualResetEventSlim();
            _process = ServiceConsoleTests.StartConsole(_output, running, folder);
            if (!running.Wait(TimeSpan.FromSeconds(90)))
            {
                Dispose();
                throw new InvalidOperationException("no \"Service running\": " + Output);
            }

            Container = UnityConfig.GetConfiguredContainer();
            ProxyFactory = Container.Resolve<IMasterSignalRProxyFactory>();
        }

        public X509Certificate2 ClientCertificate { get; }
        public IUnityContainer Container { get; }
        public IMasterSignalRProxyFactory ProxyFactory { get; }
        public string Output { get { lock (_output) return _output.ToString(); } }

        private static void MakeCertificate(string arguments, string folder)
        {
            using (var makecert = Process.Start(new ProcessStartInfo("makecert", arguments) { WorkingDirectory = folder, UseShellExecute = false, RedirectStandardOutput = true }))
            {
                makecert.StandardOutput.ReadToEnd();
                makecert.WaitForExit();
            }
        }

        public void Dispose()
        {
            if (!_process.HasExited)
            {
                _process.StandardInput.Write("\u001b[24~");
                _process.StandardInput.Flush();
                if (!_process.WaitForExit(60000)) _process.Kill();
            }

            // The engine tests want a service that is not the master.
            File.Delete(Path.Combine(GlobalConstants.GetProgramDataFolderUpdaterService(), GlobalConstants.PROGRAM_DATA_MASTER_PARAMETERS_FILE));
        }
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
                Assert.IsType<EnrollmentStateMessage>(message);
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

        /// <summary>
        /// A slave enrols through the master's enrolment route (017's master client, as the slave's
        /// SlaveBusiness calls it), and an operator approves it through the approval route. The TLS
        /// client certificate reaches the master's engine, which refuses it for its missing Client
        /// Authentication EKU (Mono's TLS client presents no certificate that carries extensions).
        /// </summary>
        [Fact]
        public void The_master_hands_enrolment_and_password_checked_approval_to_its_engine()
        {
            var gusId = "slave-" + Guid.NewGuid();
            var options = new MasterServiceOptions { BaseAddress = new Uri("https://localhost:4595/"), GusId = gusId, ClientCertificate = _service.ClientCertificate };
            var validators = new List<ICertificateValidator> { _service.Container.Resolve<ICertificateValidatorFactory>().GetPinCertificateValidator(options) };
            var master = _service.Container.Resolve<IMasterServiceFactory>().GetMasterService(options, validators);
            Assert.ThrowsAny<Exception>(() => master.Enroll(new SlaveEnrollmentRequest { GusId = gusId, Name = "slave" }));
            Assert.True(SpinWait.SpinUntil(() => _service.Output.Contains("Client Certificate should contain EKU"), Wait), _service.Output);

            using (var client = new HttpClient(new HttpClientHandler { ServerCertificateCustomValidationCallback = (m, c, ch, e) => true }))
            {
                var approve = $"https://localhost:4595/Web/Enrollments/Slaves/{gusId}/Approve";
                Assert.Equal(HttpStatusCode.Unauthorized, client.PostAsync(approve, null).Result.StatusCode);
                client.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", "ScAuthentication " + RunningServiceFixture.Password);
                // The engine knows no such slave.
                Assert.Equal(HttpStatusCode.InternalServerError, client.PostAsync(approve, null).Result.StatusCode);
                Assert.True(SpinWait.SpinUntil(() => _service.Output.Contains("machine was not found"), Wait), _service.Output);
            }
        }
    }
}
