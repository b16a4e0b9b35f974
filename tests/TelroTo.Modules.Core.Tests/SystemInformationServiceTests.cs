/*
 * SystemInformationService reads the system id and the collection policy from the directory served
 * by the platform server. With that server stopped, it returns null and CollectionPolicy.Unknown
 * rather than throwing.
 */
using TelroTo.Common;
using TelroTo.Common.Logging;
using TelroTo.Modules.Core.SystemInformation;
using Xunit;

namespace TelroTo.Modules.Core.Tests
{
    public class SystemInformationServiceTests
    {
        [Fact]
        public void The_system_id_and_collection_policy_are_the_directory_s()
        {
            using (var servers = new Servers())
            {
                var service = new SystemInformationService(Servers.LogHelperFactory, servers.ProxyFactory, new Publisher(Servers.LogHelperFactory));

                Assert.Equal("ABC-123456-654321", service.GetSystemId());
                // Anonymous is the default directory's CollectionPolicy.
                Assert.Equal(CollectionPolicy.Anonymous, service.GetCollectionPolicy());
            }
        }

        [Fact]
        public void An_unreachable_directory_gives_no_system_id_and_an_unknown_policy()
        {
            using (var servers = new Servers())
            {
                // Stopped before the service is built, so every directory read the service makes
                // fails.
                servers.Platform.Dispose();
                var service = new SystemInformationService(Servers.LogHelperFactory, servers.ProxyFactory, new Publisher(Servers.LogHelperFactory));

                Assert.Null(service.GetSystemId());
                Assert.Equal(CollectionPolicy.Unknown, service.GetCollectionPolicy());
            }
        }
    }
}
