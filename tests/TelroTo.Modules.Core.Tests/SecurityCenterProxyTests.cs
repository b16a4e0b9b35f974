/*
 * Reads and writes the default directory through proxies from Servers.ProxyFactory. It covers
 * video units with and without federated ones, units fetched by Id, a refused sign-in, and a
 * firmware recommendation report that is written and then read. Proxy methods return tasks; Result
 * blocks on them and rethrows any failure wrapped in an AggregateException.
 */
using System;
using System.Linq;
using System.Security.Authentication;
using TelroTo.Common;
using EntityType = TelroTo.Modules.Core.Proxies.SecurityCenterProxy.Models.EntityType;
using TelroTo.Modules.Core.Factories;
using TelroTo.Modules.Core.Proxies.SecurityCenterProxy.Models;
using Xunit;

namespace TelroTo.Modules.Core.Tests
{
    public class SecurityCenterProxyTests
    {
        [Fact]
        public void Units_are_read_from_the_directory_and_federated_ones_are_left_out_when_asked()
        {
            using (var servers = new Servers())
            using (var proxy = servers.ProxyFactory.GetSecurityCenterProxy())
            {
                // The default directory has two video units, the second marked IsFederated; the
                // access control unit is not among them.
                Assert.Equal(2, proxy.GetVideoUnits(FederatedState.AllLocalAndFederatedArchives).Result.Count());
                var unit = Assert.Single(proxy.GetVideoUnits(FederatedState.NotFederated).Result);
                Assert.Equal("P1375", unit.Model);
                // The Guid that Servers put in the first unit's config.
                Assert.Equal(Servers.DriverGuid, unit.Config.DriverGuid);
            }
        }

        [Fact]
        public void Units_asked_by_id_come_back_as_their_own_kind()
        {
            using (var servers = new Servers())
            using (var proxy = servers.ProxyFactory.GetSecurityCenterProxy())
            {
                // Of the two Ids, only VideoUnitId exists; the random one yields no result rather
                // than an error.
                var unit = Assert.Single(proxy.GetUnits(new[] { Servers.VideoUnitId, Guid.NewGuid() }, FederatedState.NotFederated).Result);
                var videoUnit = Assert.IsType<VideoUnit>(unit);
                Assert.Equal(EntityType.Platform_Camera, videoUnit.EntityType);
                Assert.Equal("Axis", videoUnit.Config.DriverName);
            }
        }

        [Fact]
        public void A_refused_sign_in_faults_the_task_with_an_authentication_exception()
        {
            using (var servers = new Servers())
            {
                // Set after Servers copied the directory's token but before the proxy is created,
                // so the proxy signs in with this wrong token.
                servers.MasterParameters.ServerAdminWebToken = "not-the-token";
                using (var proxy = servers.ProxyFactory.GetSecurityCenterProxy())
                {
                    var exception = Assert.Throws<AggregateException>(() => proxy.GetServerAdmin().Result);
                    Assert.IsType<AuthenticationException>(exception.InnerException);
                }
            }
        }

        [Fact]
        public void Recommendations_put_to_the_directory_are_read_back()
        {
            using (var servers = new Servers())
            using (var proxy = servers.ProxyFactory.GetSecurityCenterProxy())
            {
                var report = new RecommendedFirmwareReport { FallbackLanguage = "EN" };
                report.RecommendedFirmwares.Add(new RecommendedFirmware { ModelName = "P1375", FirmwareVersion = "11.0", Status = RecFirmwareStatus.Recommended });

                // The update returns true before the report is read back.
                Assert.True(proxy.UpdateRecommendedFirmwareReport(report).Result);

                var read = proxy.GetRecommendedFirmwareReport().Result;
                Assert.Equal("11.0", Assert.Single(read.RecommendedFirmwares).FirmwareVersion);
                Assert.Equal(RecFirmwareStatus.Recommended, read.RecommendedFirmwares[0].Status);
            }
        }
    }
}
