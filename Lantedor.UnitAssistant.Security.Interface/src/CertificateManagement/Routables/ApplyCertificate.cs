/*
 * Data-contract request asking the UnitAssistant role to put a certificate on a unit;
 * CertificateManagementFacade.ApplyCertificateAsync sends it and expects NoResponse. The
 * constructor sets all three members.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Cryptography.X509Certificates;
using Lantedor.Synergis.Routables.Actions.Unit.CertificateManagement;

namespace Lantedor.UnitAssistant.Security.Interface.CertificateManagement.Routables
{
    [DataContract]
    public class ApplyCertificate
    {
        public ApplyCertificate(Guid unitGuid, X509Certificate2 certificate, CertificateUpdateReason certificateUpdateReason)
        {
            UnitGuid = unitGuid;
            Certificate = certificate;
            CertificateUpdateReason = certificateUpdateReason;
        }

        /// <summary>
        /// The DataContract serializer reads these back through their private setters.
        /// </summary>
        [DataMember]
        public Guid UnitGuid { get; private set; }
        /// <summary>
        /// The certificate object is stored by reference, as passed in.
        /// </summary>
        [DataMember]
        public X509Certificate2 Certificate { get; private set; }
        /// <summary>
        /// Passed through unchanged from the caller's update reason.
        /// </summary>
        [DataMember]
        public CertificateUpdateReason CertificateUpdateReason { get; private set; }
    }
}
