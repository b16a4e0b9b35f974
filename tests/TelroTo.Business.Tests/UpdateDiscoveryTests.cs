/*
 * Drives UpdateWebServiceFactory against an HTTP service started on a free loopback port. The
 * service answers from files in a per-instance folder: gpacks.json lists the gpacks and
 * verified-systems.txt the system ids accepted as verified. Factory wires the update factory with
 * fakes: collection policy On, this machine as master, a security center reporting the given
 * system id, and the service address as the authentication URL. The factory verifies the system
 * when a client is requested, records the result and raises SystemVerificationResultChanged. The
 * tests read that result after success, for an unknown id, and with the service stopped.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using OnlineUpdateService;
using TelroTo.Business.Helpers;
using TelroTo.Business.Interfaces;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Gpacks;
using TelroTo.Common;
using TelroTo.Common.Helpers;
using Xunit;

namespace TelroTo.Business.Tests
{
    /// <summary>
    /// Update discovery as the engine does it: the factory gets a token for this system from the
    /// online service (the stand-in in stubs/OnlineUpdateService, at the address of the service's
    /// settings), then asks it for gpacks with that token.
    /// </summary>
    public class UpdateDiscoveryTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "online-" + Guid.NewGuid());
        private readonly OnlineUpdateServiceStandIn _service;
        private readonly string _address;

        public UpdateDiscoveryTests()
        {
            Directory.CreateDirectory(_folder);
            File.WriteAllText(Path.Combine(_folder, "gpacks.json"), "[{\"GpackId\":1,\"Name\":\"sc\"},{\"GpackId\":2,\"Name\":\"sam\"}]");
            // Only SYS-1 is listed, so SYS-2 counts as unknown.
            File.WriteAllText(Path.Combine(_folder, "verified-systems.txt"), "SYS-1\n");
            // Port 0 yields a free port, which is released before the service binds the address.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            _address = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            probe.Stop();
            _service = new OnlineUpdateServiceStandIn(_address, _folder);
        }

        public void Dispose()
        {
            _service.Dispose();
            Directory.Delete(_folder, true);
        }

        internal UpdateWebServiceFactory Factory(string systemId)
        {
            var parameters = new Fake<IUpdaterServiceParameters>().On("GetCollectionPolicy", _ => CollectionPolicy.On);
            // The security center information resolves to the given system id, which the service
            // checks against verified-systems.txt.
            var scInfo = new Fake<ISecurityCenterSystemInfoManager>()
                .On("GetSecurityCenterInformation", _ => new SecurityCenterInformation { SystemId = systemId });
            var resolver = new Fake<ISecurityCenterInfoManagerResolver>().On("Create", _ => scInfo.Object);
            var master = new Fake<IMasterGusParameters>().Set("IsMaster", true);
            var obfuscator = new Fake<IDataObfuscator>().On("ObfuscateString", a => "hash:" + a[0]);
            // The authentication service URL is the service address, so the token request goes to
            // the same server.
            return new UpdateWebServiceFactory(TestSupport.Logs, TestSupport.Mapping, parameters.Object,
                new ApplicationParameters { AuthenticateServiceUrl = _address }, new Fake<IComputerManager>().Object,
                new Fake<IPeerFinder>().Object, resolver.Object, obfuscator.Object, new Fake<IScRestManager>().Object,
                master.Object, new AuthenticationServiceFactory(TestSupport.Logs, TestSupport.Mapping));
        }

        [Fact]
        public void A_verified_system_gets_its_gpacks_with_its_token()
        {
            var factory = Factory("SYS-1");
            var changed = 0;
            // Counts verification result changes to show the result is reported once.
            factory.SystemVerificationResultChanged += (s, e) => changed++;

            // Requesting a client first verifies the system and obtains its token.
            using (var service = factory.GetUpdateWebService())
            {
                // Gpack 2 is the second entry of gpacks.json.
                var gpacks = service.GetGpacks(new GpacksRequest { Ids = new[] { 2 } }).ToList();
                Assert.Equal("sam", gpacks.Single().Name);
            }

            Assert.True(factory.GetSystemVerificationResult().IsSystemVerified);
            Assert.Equal(SystemVerificationErrorCodes.Success, factory.GetSystemVerificationResult().ErrorCode);
            // The one successful verification raised exactly one change.
            Assert.Equal(1, changed);
        }

        [Fact]
        public void Product_releases_are_refreshed_from_the_service_and_found_by_product_and_version()
        {
            var productId = Guid.NewGuid();
            // A single release for the product, at version 5.10.1.0.
            File.WriteAllText(Path.Combine(_folder, "product-releases.json"),
                "[{\"ProductId\":\"" + productId + "\",\"Version\":\"5.10.1.0\",\"Name\":\"SC 5.10 SR1\"}]");
            var products = new Fake<TelroTo.Business.Repositories.IProductRepository>();
            var business = new ProductBusiness(TestSupport.Logs, products.Object,
                new TelroTo.Business.Repositories.ProductReleaseRepository(TestSupport.Logs, new TelroTo.Business.Managers.ProductReleaseManager(), Factory("SYS-1")));

            // Loads the releases from the service through a factory verified as SYS-1.
            business.RefreshProductReleases();

            Assert.Equal("SC 5.10 SR1", business.GetProductRelease(productId, new Version(5, 10, 1, 0)).Name);
            Assert.Null(business.GetProductRelease(productId, new Version(5, 10)));
            // SQL upgrade support includes 5.10 but not 5.9.
            Assert.True(business.IsSqlUpgradeOptionSupported(new Version(5, 10)));
            Assert.False(business.IsSqlUpgradeOptionSupported(new Version(5, 9)));
        }

        [Fact]
        public void An_unknown_system_is_told_it_is_not_linked_and_an_unreachable_service_is_a_connectivity_failure()
        {
            var factory = Factory("SYS-2");
            // The client is discarded at once; it is requested only to trigger verification.
            factory.GetUpdateWebService().Dispose();
            Assert.Equal(SystemVerificationErrorCodes.NotLinkedToCloudAccount, factory.GetSystemVerificationResult().ErrorCode);

            // With the service stopped, the next verification cannot connect.
            _service.Dispose();
            factory.VerifySystem();
            Assert.Equal(SystemVerificationErrorCodes.ConnectivityFailed, factory.GetSystemVerificationResult().ErrorCode);
        }
    }
}
