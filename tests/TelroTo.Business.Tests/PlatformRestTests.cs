using System;
using System.IO;
using System.Linq;
using PlatformRestServer;
using TelroTo.Business.Helpers;
using TelroTo.Business.Model;
using TelroTo.Common.Helpers;
using Xunit;

namespace TelroTo.Business.Tests
{
    /// <summary>The platform server's REST client, against the HTTPS stand-in in stubs/PlatformRestServer at the directory and port of the master parameters.</summary>
    public class PlatformRestTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "platform-" + Guid.NewGuid());

        public PlatformRestTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose() => Directory.Delete(_folder, true);

        [Fact]
        public void The_servers_of_the_directory_are_read_with_the_service_credentials()
        {
            var main = Guid.NewGuid();
            // The file holds one Servers entity and one Users entity; the Users entry must be
            // filtered out of the result.
            File.WriteAllText(Path.Combine(_folder, "REST_v2_Entities_Servers.json"),
                "[{\"EntityType\":\"Servers\",\"Id\":\"" + main + "\",\"Name\":\"main-srv\",\"IsMainServer\":true}," +
                "{\"EntityType\":\"Users\",\"Id\":\"" + Guid.NewGuid() + "\",\"Name\":\"admin\",\"IsMainServer\":false}]");

            // The server is disposed at the end of the using block, before Dispose deletes the
            // folder.
            using (var server = new PlatformRestServerStandIn(GusCertificateHelper.GenerateGusCertificate(addCertificateToStore: false), _folder))
            {
                var parameters = new Fake<IMasterGusParameters>()
                    .Set("SecurityCenterDirectory", "127.0.0.1")
                    .Set("ServerAdminEndpoint", new ServerAdminEndpoint { Port = server.Port, Type = ServerAdminEndpointType.Rest_V2 });
                var rest = new ScRestManager(parameters.Object, TestSupport.Logs, new Fake<ICryptographyHelper>().Object);

                var servers = rest.GetServers().ToList();

                var only = Assert.Single(servers);
                Assert.Equal(main, only.Id);
                // Server names are returned upper-cased.
                Assert.Equal("MAIN-SRV", only.Name);
                Assert.True(only.IsMainServer);
                // Requests holds the raw text of each request, which is searched for the servers
                // route.
                var request = server.Requests.Last(r => r.Contains("Entities/Servers"));
                // The request carries HTTP Basic credentials: the base64 of the UTF-8 text
                // service: in the user:password form.
                Assert.Contains("Basic " + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("service:")), request);
            }
        }

        [Fact]
        public void The_version_of_a_server_admin_that_names_its_system_in_parentheses_is_read()
        {
            // The version value has a system description in parentheses after the number.
            File.WriteAllText(Path.Combine(_folder, "REST_v2_ServerAdmin.json"),
                "{\"Directory_License_ValidationKey\":\"key\",\"Directory_License_License\":\"licence\",\"LantedorServer_General_IsMainServer\":true," +
                "\"LantedorServer_General_Version\":\"Version 5.7 (Microsoft Windows NT 6.1.7601 Service Pack 1)\"}");

            using (var server = new PlatformRestServerStandIn(GusCertificateHelper.GenerateGusCertificate(addCertificateToStore: false), _folder))
            {
                var parameters = new Fake<IMasterGusParameters>()
                    .Set("SecurityCenterDirectory", "127.0.0.1")
                    .Set("ServerAdminEndpoint", new ServerAdminEndpoint { Port = server.Port, Type = ServerAdminEndpointType.Rest_V2 });
                var rest = new ScRestManager(parameters.Object, TestSupport.Logs, new Fake<ICryptographyHelper>().Object);

                // Only 5.7 is taken from the string, and the result equals a four-part version, so
                // the unset parts are filled with zero.
                Assert.Equal(new Version(5, 7, 0, 0), rest.GetServerAdmin().InstalledVersion);
            }
        }
    }
}
