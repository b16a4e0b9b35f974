using System.Runtime.Serialization;
using System.Security.Cryptography.X509Certificates;

namespace Lantedor.LicensePlateManagement.Contracts.DataContracts
{
    /// <summary>
    /// Response view used by the LPR Unit's capability service.
    /// </summary>
    [DataContract(Name = "LprUnitCapabilityResponse", Namespace = "http://schemas.datacontract.org/2018/05/AutoVu.Common.Objects.LpmProtocol")]
    public class LprUnitCapabilityResponse
    {
        /// <summary>
        /// The LPR Unit's certificate used for LPM communication.
        /// </summary>
        [DataMember]
        public X509Certificate2 SharpCertificate { get; set; }

        /// <summary>
        /// Describes the result of the request.
        /// </summary>
        [DataMember]
        public SharpPortalResponseStatus StatusCode { get; set; }

        /// <summary>
        /// Indicates if the Lic Plate Reader supports the LPM protocol.
        /// </summary>
        [DataMember]
        public bool SupportsLpmProtocol { get; set; }
    }
}
