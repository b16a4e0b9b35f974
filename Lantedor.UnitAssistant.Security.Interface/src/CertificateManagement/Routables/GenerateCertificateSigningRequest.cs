/*
 * Data-contract request asking the UnitAssistant role to produce a CSR for one unit from the given
 * parameters; CertificateManagementFacade sends it and expects the CSR back as a string. All
 * members are set once in the constructor.
 */
using System;
using System.Runtime.Serialization;
using Lantedor.Synergis.Routables.Actions.Unit.CertificateManagement;

namespace Lantedor.UnitAssistant.Security.Interface.CertificateManagement.Routables
{
    [DataContract]
    public class GenerateCertificateSigningRequest
    {
        public GenerateCertificateSigningRequest(Guid unitGuid, CertificateSigningRequestParameters csrParameters, CertificateUpdateReason certificateUpdateReason)
        {
            UnitGuid = unitGuid;
            CertificateSigningRequestParameters = csrParameters;
            CertificateUpdateReason = certificateUpdateReason;
        }

        /// <summary>
        /// The setters are private, for the DataContract serializer; changing these contracts
        /// changes what the role receives.
        /// </summary>
        [DataMember]
        public Guid UnitGuid { get; private set; }
        /// <summary>
        /// The parameter object is stored by reference, as passed in.
        /// </summary>
        [DataMember]
        public CertificateSigningRequestParameters CertificateSigningRequestParameters { get; private set; }
        [DataMember]
        public CertificateUpdateReason CertificateUpdateReason { get; private set; }
    }
}
