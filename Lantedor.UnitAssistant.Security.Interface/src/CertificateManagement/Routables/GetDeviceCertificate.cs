/*
 * Data-contract request naming the unit whose certificate the role should fetch from the device;
 * the facade expects an X509Certificate2 back.
 */
using System;
using System.Runtime.Serialization;

namespace Lantedor.UnitAssistant.Security.Interface.CertificateManagement.Routables
{
    [DataContract]
    public class GetDeviceCertificate
    {
        public GetDeviceCertificate(Guid unitGuid)
        {
            UnitGuid = unitGuid;
        }

        [DataMember]
        public Guid UnitGuid { get; private set; }
    }
}
