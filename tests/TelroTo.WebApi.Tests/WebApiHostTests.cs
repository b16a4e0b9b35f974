/*
 * Starts a real WebApiHost on a free loopback port for each test, with a Moq mock of
 * IUpdateServiceBehavior as the engine behind WebProxyClient. It then checks over HTTP what
 * reaches the engine and what comes back. xUnit builds a new instance for every test and calls
 * Dispose after it, so each test gets its own host, port and mock. The mock accepts only the
 * Password constant, and the tests check authorization, argument mapping, file serving from the
 * download folder and the shape of proxied JSON.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using AutoMapper;
using Moq;
using SendRequestToGUS;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Items;
using TelroTo.Business.SignalR;
using TelroTo.Common;
using TelroTo.Common.Helpers;
using TelroTo.Core;
using TelroTo.Core.Models;
using TelroTo.Web.Proxy;
using Microsoft.AspNet.SignalR.Hubs;
using Unity;
using Xunit;

namespace TelroTo.WebApi.Tests
{
    public class WebApiHostTests : IDisposable
    {
        static WebApiHostTests()
        {
            // Global AutoMapper setup lives in the static constructor so it runs once per test
            // run, not once per test instance.
            Mapper.Initialize(cfg =>
            {
                cfg.AddProfile<WebProxyAutoMapperProfile>();
                cfg.AddProfile<WebApiAutoMapperProfile>();
            });
        }

        private const string Password = "the-service-password";
        private readonly Mock<IUpdateServiceBehavior> _engine = new Mock<IUpdateServiceBehavior>();
        private readonly WebApiHost _host;
        private readonly string _baseUri;
        private readonly HttpClient _client = new HttpClient();

        public WebApiHostTests()
        {
            // Any password other than the constant is rejected by the mock engine.
            _engine.Setup(e => e.ValidateCurrentPassword(It.IsAny<string>())).Returns<string>(p => p == Password);
            // Port 0 makes the operating system pick an unused port. The listener is stopped right
            // away so the host can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            _baseUri = $"http://127.0.0.1:{port}/";
            var mappingHelper = new MappingHelper();
            var container = new UnityContainer().RegisterType<IAssemblyLocator, AssemblyLocator>();
            // The host listens only on the base address chosen above.
            _host = new WebApiHost(container, mappingHelper, new WebProxyClient(_engine.Object, mappingHelper), null, new[] { _baseUri });
            _host.StartHost();
        }

        public void Dispose()
        {
            _client.Dispose();
            _host.Dispose();
        }

        [Fact]
        public void SendRequestToGus_with_its_placeholder_password_is_refused_and_the_engine_is_not_told()
        {
            // Points the request program at this test's host before its entry point runs.
            GusCommunicator.Constants.GusBaseUri = _baseUri;

            // Runs the program's Main in-process with command-line arguments, as a user would
            // launch it.
            typeof(ParameterHelper).Assembly.EntryPoint.Invoke(null, new object[] { new[] { "-e", "FiveSixAutoVuUnsupported", "-u", "true" } });

            // The engine is asked to validate the program's own password. Because the mock accepts
            // only Password, the request is refused, and the installation call below must never
            // happen.
            _engine.Verify(e => e.ValidateCurrentPassword(GusCommunicator.Constants.GusPassword));
            _engine.Verify(e => e.SoftwareInstallationCompleted(It.IsAny<SoftwareInstallationArguments>()), Times.Never);
        }

        [Fact]
        public void Installation_notice_with_the_service_password_reaches_the_engine_with_its_arguments()
        {
            var request = new HttpRequestMessage(HttpMethod.Post, _baseUri + "api/v1/Settings/SoftwareInstallationComleted")
            {
                Content = new StringContent("{\"InstallationError\":1,\"CheckForUpdates\":true}", Encoding.UTF8, "application/json")
            };
            // The request carries the password the mock accepts, after the ScAuthentication scheme
            // name.
            request.Headers.TryAddWithoutValidation("Authorization", "ScAuthentication " + Password);

            var response = _client.SendAsync(request).Result;

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            // InstallationError 1 in the JSON body must arrive as InstallationErrorCode value 1,
            // and CheckForUpdates must arrive as true.
            _engine.Verify(e => e.SoftwareInstallationCompleted(It.Is<SoftwareInstallationArguments>(a =>
                a.InstallationError == (InstallationErrorCode)1 && a.CheckForUpdates == true)));
        }

        [Fact]
        public void Shared_gpack_is_served_from_the_download_folder_and_nothing_outside_it()
        {
            // A unique temporary folder per run, so tests don't see each other's files. The
            // finally block deletes it with its contents.
            var downloadFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(downloadFolder, "SharedGpacks"));
            File.WriteAllText(Path.Combine(downloadFolder, "SharedGpacks", "pack 1.zip"), "gpack bytes");
            // The file sits outside SharedGpacks, so a request for it must not be served.
            File.WriteAllText(Path.Combine(downloadFolder, "secret.txt"), "not shared");
            _engine.Setup(e => e.GetDownloadSettings()).Returns(new DownloadSettings { DownloadPath = downloadFolder });

            try
            {
                // The encoded space in "pack%201.zip" must resolve to the file named "pack 1.zip".
                Assert.Equal("gpack bytes", _client.GetStringAsync(_baseUri + "api/SharedGpacks/pack%201.zip").Result);
                // An encoded "../" that would climb out of SharedGpacks to secret.txt must get
                // NotFound, as must a file that does not exist.
                Assert.Equal(HttpStatusCode.NotFound, _client.GetAsync(_baseUri + "api/SharedGpacks/..%2Fsecret.txt").Result.StatusCode);
                Assert.Equal(HttpStatusCode.NotFound, _client.GetAsync(_baseUri + "api/SharedGpacks/missing.zip").Result.StatusCode);
            }
            finally
            {
                Directory.Delete(downloadFolder, true);
            }
        }

        [Fact]
        public void Peer_learns_the_current_download_by_its_gpack_id_only()
        {
            _engine.Setup(e => e.GetCurrentDownloadInformation()).Returns(new DownloadDetail { GpackItem = new GpackItem { Id = 42 } });

            var json = _client.GetStringAsync(_baseUri + "api/v1/Proxy/CurrentDownloadInformation").Result;

            // The response holds only the gpack item's Id, so every other field of the download
            // detail is left out.
            Assert.Equal("{\"GpackItem\":{\"Id\":42}}", json);
        }
    }
}
