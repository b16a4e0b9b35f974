/*
 * Covers the master side of federation with real managers on a temporary folder and recorded hub
 * traffic. SlaveManager stores slaves as files, ClientCertificateManager stores pinned
 * certificates, and SessionManager reads both to decide which connections are authenticated.
 * NotificationBusiness is checked for a master with no slaves. The two hub wrappers are checked by
 * listening on the global ConnectionManager's Sent event while they send, then removing the
 * listener.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Microsoft.AspNet.SignalR;
using Microsoft.AspNet.SignalR.Infrastructure;
using TelroTo.Business.Managers;
using TelroTo.Business.Model;
using TelroTo.Business.Model.SignalR;
using TelroTo.Business.SignalR.Managers;
using TelroTo.Business.SignalR.Wrappers;
using TelroTo.Common;
using TelroTo.Common.Extensions;
using TelroTo.Common.Helpers;
using TelroTo.Common.Xml.Serializers;
using Xunit;

namespace TelroTo.Business.Tests
{
    /// <summary>Master/slave federation: the slave list on disk, certificate-pinned sessions and hub messages.</summary>
    public class FederationTests : IDisposable
    {
        /// <summary>
        /// Unique per test instance; Dispose removes it recursively.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "federation-" + Guid.NewGuid());

        public FederationTests()
        {
            TestSupport.EnsureMapper();
            Directory.CreateDirectory(_folder);
        }

        public void Dispose() => Directory.Delete(_folder, true);

        /// <summary>
        /// A new serializer per call, so two managers in a test share only the folder.
        /// </summary>
        private IVersionedXmlSerializer Serializer()
            => new VersionedXmlSerializer(TestSupport.Logs, new SerializationManager(), TestSupport.Mapping);

        [Fact]
        public void Enrolled_slaves_are_kept_in_the_slave_list_file()
        {
            using (var slaves = new SlaveManager(TestSupport.Logs, TestSupport.Mapping, Serializer(), _folder))
            {
                slaves.AddOrReplaceExisting(new Slave { Id = "gus-1", Name = "server1", EnrollmentState = SlaveEnrollmentState.Approved });
            }

            // The second manager gets no object from the first, so the slave can only come from
            // the files in the folder.
            using (var reloaded = new SlaveManager(TestSupport.Logs, TestSupport.Mapping, Serializer(), _folder))
            {
                reloaded.Load();
                var slave = reloaded.GetSingle("gus-1");
                Assert.Equal("server1", slave.Name);
                Assert.Equal(SlaveEnrollmentState.Approved, slave.EnrollmentState);
            }
        }

        [Fact]
        public void A_session_is_authenticated_only_with_the_pinned_certificate_of_an_approved_slave()
        {
            var pinned = GusCertificateHelper.GenerateGusCertificate(addCertificateToStore: false);
            var other = GusCertificateHelper.GenerateGusCertificate(addCertificateToStore: false);
            var thumbprint = pinned.GetCertificateThumbprintSha256();

            using (var slaves = new SlaveManager(TestSupport.Logs, TestSupport.Mapping, Serializer(), _folder))
            using (var certificates = new ClientCertificateManager(TestSupport.Logs, TestSupport.Mapping, Serializer(), Path.Combine(_folder, "client")))
            {
                // Both slaves carry the same pinned thumbprint; only gus-1 is approved.
                slaves.AddOrReplaceExisting(new Slave { Id = "gus-1", ThumbprintSha256 = thumbprint, EnrollmentState = SlaveEnrollmentState.Approved });
                slaves.AddOrReplaceExisting(new Slave { Id = "gus-2", ThumbprintSha256 = thumbprint, EnrollmentState = SlaveEnrollmentState.Pending });
                certificates.AddOrReplaceExisting(new ClientPinnedCertificate { ThumbprintSha256 = thumbprint, Certificate = pinned, Active = true });
                var sessions = new SessionManager(slaves, certificates);

                // Of these four sessions only the first meets every condition: c2 names a slave id
                // that is not in the list, c3 names the pending slave, and c4 presents a
                // certificate that was never pinned.
                sessions.Add(new Session("c1", "gus-1") { ClientCertificate = pinned });
                sessions.Add(new Session("c2", "gus-1b") { ClientCertificate = pinned });
                sessions.Add(new Session("c3", "gus-2") { ClientCertificate = pinned });
                sessions.Add(new Session("c4", "gus-3") { ClientCertificate = other });

                // Exactly c1 must remain among the authenticated connection ids.
                var authenticated = sessions.GetSessions().Where(s => s.IsAuthenticated).Select(s => s.ConnectionId);
                Assert.Equal(new[] { "c1" }, authenticated);
            }
        }

        [Fact]
        public void A_master_with_no_slaves_yet_notifies_its_own_configuration_errors()
        {
            // The machine reports itself a master, and diagnostics return one error entry for low
            // disk space.
            var gusType = new Fake<TelroTo.Business.Helpers.IGusTypeManager>().On("GetGusType", args => GusType.Master);
            var diagnostics = new Fake<TelroTo.Business.Helpers.IDiagnosticManager>().On("GetDiagnosticsByTypes", args => new List<TelroTo.Common.Diagnostics.DiagnosticEntry>
            {
                new TelroTo.Common.Diagnostics.DiagnosticEntry { Type = TelroTo.Common.Diagnostics.DiagnosticType.Error, Code = TelroTo.Common.Diagnostics.DiagnosticCode.LowDiskSpaceOnMachine }
            });

            using (var slaves = new SlaveManager(TestSupport.Logs, TestSupport.Mapping, Serializer(), _folder))
            {
                // The second argument is null and the slave folder is empty, so the single
                // notification comes from the master's own diagnostics.
                var notifications = new NotificationBusiness(TestSupport.Logs, null, slaves, new Fake<IUpdaterServiceParameters>().Object, gusType.Object, diagnostics.Object)
                    .GetNotificationsOrDefault();

                Assert.Single(notifications);
            }
        }

        [Fact]
        public void The_legacy_hub_wrapper_sends_the_service_state_to_every_client()
        {
            var invocations = new List<HubInvocation>();
            // The handler goes on the process-wide connection manager, so it is removed in
            // finally; left attached, it would record sends from other tests.
            var manager = (ConnectionManager)GlobalHost.ConnectionManager;
            Action<HubInvocation> record = invocations.Add;
            manager.Sent += record;
            try
            {
                new LegacyHubWrapper(TestSupport.Mapping).SendServiceState(UpdateServiceState.Installing);
            }
            finally
            {
                manager.Sent -= record;
            }

            var sent = invocations.Single();
            Assert.Equal("SignalrHub", sent.Hub);
            Assert.Equal("setServiceState", sent.Method);
            // No connection ids: the call is addressed to every client of the hub, not to chosen
            // ones.
            Assert.Null(sent.ConnectionIds);
        }

        [Fact]
        public void A_slave_that_has_sent_no_state_yet_is_pushed_to_web_clients_with_its_windows()
        {
            var invocations = new List<HubInvocation>();
            var manager = (ConnectionManager)GlobalHost.ConnectionManager;
            Action<HubInvocation> record = invocations.Add;
            // The only call answered here is the version comparison, which reports Same.
            var master = new Fake<TelroTo.Business.Interfaces.IMasterBusiness>().On("GetGusVersionComparison", args => GusVersionComparison.Same);
            // The slave's Windows product version must reach the web model unchanged as
            // InstalledVersion.
            var windows = new TelroTo.Business.Model.Products.Windows { Version = new Version(19041, 1234, 0, 0) };
            manager.Sent += record;
            try
            {
                new WebHubWrapper(TestSupport.Mapping, master.Object, new Fake<IUpdaterServiceParameters>().Object, new Fake<TelroTo.Business.Interfaces.IProductBusiness>().Object)
                    .SendSlave(new Slave { Id = "gus-1", Name = "server1", EnrollmentState = SlaveEnrollmentState.Pending, Products = new List<TelroTo.Business.Model.Products.Product> { windows } }, EntityOperationType.Added);
            }
            finally
            {
                manager.Sent -= record;
            }

            var sent = invocations.Single();
            Assert.Equal("Web", sent.Hub);
            Assert.Equal("slave", sent.Method);
            // The first argument is the web hub's own Slave type, mapped from the business Slave.
            var product = ((TelroTo.Business.Model.SignalR.Web.Slave)sent.Args[0]).Products.Single();
            Assert.Equal(new Version(19041, 1234, 0, 0), product.InstalledVersion);
        }
    }
}
