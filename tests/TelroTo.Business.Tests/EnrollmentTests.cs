/*
 * Runs slave enrolment against a real SlaveManager and ClientCertificateManager kept in a
 * temporary folder per test instance. Enroll is tried once with the machine reporting itself a
 * slave, which is refused, and once as a master, which leaves the slave pending with the SHA-256
 * thumbprint of its certificate stored.
 */
using System;
using System.IO;
using TelroTo.Common.Exceptions;
using TelroTo.Business.Helpers;
using TelroTo.Business.Managers;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Helpers;
using TelroTo.Business.SignalR.Wrappers;
using TelroTo.Common;
using TelroTo.Common.Extensions;
using TelroTo.Common.Helpers;
using TelroTo.Common.Xml.Serializers;
using Xunit;

namespace TelroTo.Business.Tests
{
    /// <summary>Slave enrolment on the master: who may enrol, and the pinning of its client certificate.</summary>
    public class EnrollmentTests : IDisposable
    {
        /// <summary>
        /// A new GUID per test instance keeps runs apart; Dispose deletes the folder with
        /// everything in it.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "enroll-" + Guid.NewGuid());

        public EnrollmentTests()
        {
            TestSupport.EnsureMapper();
            Directory.CreateDirectory(_folder);
        }

        public void Dispose() => Directory.Delete(_folder, true);

        /// <summary>
        /// Only the machine's UniqueIdentifier and its GusType are configured; the other
        /// dependencies are default Fake objects.
        /// </summary>
        private SlaveEnrollmentBusiness Business(GusType type, SlaveManager slaves, ClientCertificateManager certificates)
            => new SlaveEnrollmentBusiness(TestSupport.Logs, new Fake<IUpdaterServiceParameters>().Set("UniqueIdentifier", "gus-master").Object, slaves, certificates,
                new Fake<IMasterHubWrapper>().Object, new Fake<ISlaveBackupManager>().Object, new Fake<IServerManager>().Object,
                new Fake<ISlaveEnrollmentRequestManager>().Object, new Fake<IGusTypeManager>().On("GetGusType", _ => type).Object);

        [Fact]
        public void A_new_slave_waits_for_approval_with_its_certificate_pinned_and_only_a_master_enrols()
        {
            var serializer = new VersionedXmlSerializer(TestSupport.Logs, new SerializationManager(), TestSupport.Mapping);
            // The certificate is generated without being added to a certificate store.
            var certificate = GusCertificateHelper.GenerateGusCertificate(addCertificateToStore: false);
            using (var slaves = new SlaveManager(TestSupport.Logs, TestSupport.Mapping, serializer, _folder))
            using (var certificates = new ClientCertificateManager(TestSupport.Logs, TestSupport.Mapping, serializer, Path.Combine(_folder, "client")))
            {
                var request = new SlaveEnrollmentRequest { GusId = "gus-7", Name = "ws7", Certificate = certificate };

                var refused = Assert.Throws<ValidationException>(() => Business(GusType.Slave, slaves, certificates).Enroll(request));
                // The refusal carries MachineIsNotMaster as its integer error code.
                Assert.Equal((int)SlaveEnrollmentValidationErrorType.MachineIsNotMaster, refused.ErrorCode);

                var state = Business(GusType.Master, slaves, certificates).Enroll(request);

                Assert.Equal(SlaveEnrollmentState.Pending, state);
                Assert.Equal(certificate.GetCertificateThumbprintSha256(), slaves.GetSingle("gus-7").ThumbprintSha256);
            }
        }
    }
}
