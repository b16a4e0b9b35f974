/*
 * Checks feature availability: SaasUtils' expiry test on self-made JWTs, a licence that grants
 * nothing, and features read from a local XML file beside the manager's assembly. Each manager
 * test initializes the shared instance with its own workspace before asking it anything.
 */
using System;
using System.IdentityModel.Tokens.Jwt;
using System.IO;
using Lantedor.Sentinel.Common.Interfaces.License;
using Lantedor.Platform.Windows.Data.Tests.Reporting;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using Lantedor.Workspace;
using Xunit;

namespace Lantedor.Platform.Windows.Data.Tests
{
    // FeatureAvailabilityManager is one per process; its type initializer reads PlatformApplication.Current, which
    // the PresentationFramework stand-in beside the tests answers (no application).
    public class FeatureAvailabilityTests
    {
        [Fact]
        public void SaasTokenIsExpiredOnlyOutsideItsLifetime()
        {
            var handler = new JwtSecurityTokenHandler();
            // Writes an unsigned token whose lifetime runs from fromHours to toHours relative to
            // now; (-1, 1) spans the present, (-2, -1) ended an hour ago.
            string Token(int fromHours, int toHours) => handler.WriteToken(new JwtSecurityToken(
                notBefore: DateTime.UtcNow.AddHours(fromHours), expires: DateTime.UtcNow.AddHours(toHours)));

            Assert.False(SaasUtils.IsTokenExpired(Token(-1, 1)));
            Assert.True(SaasUtils.IsTokenExpired(Token(-2, -1)));
            // Text that does not parse as a token also counts as expired.
            Assert.True(SaasUtils.IsTokenExpired("not a token"));
        }

        [Fact]
        public void AFeatureTheLicenceDoesNotGrantIsNotAvailable()
        {
            // A chain of fakes from proxy to entity manager to system configuration to licence,
            // with the proxy reporting a logon; the licence fake answers nothing, so each licence
            // query gives null or a default.
            var license = Fake<ITLicenseInfo>.Of(); // grants nothing
            var config = Fake<IBOSystemConfiguration>.Of((n, a) => n == "get_License" ? license : null);
            var manager = Fake<IEntityManager>.Of((n, a) => n == "get_SystemConfiguration" ? config : null);
            var proxy = Fake<IDatastoreProxy>.Of((n, a) => n == "get_IsLoggedOn" ? (object)true : n == "get_EntityManager" ? manager : null);

            FeatureAvailabilityManager.Instance.Initialize(new HostWorkspace(ApplicationType.SecurityDesk, proxy));

            Assert.False(FeatureAvailabilityManager.Instance.IsAvailable("AFF08AA3-37F8-45f8-B674-A492C6E05C7B")); // macros
        }

        [Fact]
        public void TheFeaturesListedInTheLocalFileAreRead()
        {
            const string off = "0F0F0F0F-1111-2222-3333-444444444444", on = "0F0F0F0F-1111-2222-3333-555555555555";
            // The file goes in the directory of the manager's assembly, found from its CodeBase
            // URI.
            var file = Path.Combine(Path.GetDirectoryName(new Uri(typeof(FeatureAvailabilityManager).Assembly.CodeBase).LocalPath), "FeaturesAvailability.xml");
            File.WriteAllText(file, $"<Features><Feature><Id>{off}</Id><IsAvailable>false</IsAvailable></Feature><Feature><Id>{on}</Id><IsAvailable>true</IsAvailable></Feature></Features>");
            try
            {
                FeatureAvailabilityManager.Instance.Initialize(new HostWorkspace(ApplicationType.SecurityDesk));

                Assert.False(FeatureAvailabilityManager.Instance.IsAvailable(off));
                Assert.True(FeatureAvailabilityManager.Instance.IsAvailable(on));
            }
            finally
            {
                // Deleting in finally keeps the file away from later tests even when an assertion
                // fails.
                File.Delete(file);
            }
        }
    }
}
