using System.Runtime.Serialization;

namespace Lantedor.LicensePlateManagement.Contracts.DataContracts
{
    /// <summary>
    /// Response view to returns if an LPR Unit's credentials are valid.
    /// </summary>
    [DataContract(Name = "LprCredentialVerificationResponse", Namespace = "http://schemas.datacontract.org/2018/05/AutoVu.Common.Objects.LpmProtocol")]
    public class LprCredentialVerificationResponse
    {
        /// <summary>
        /// Describes the result of the verification.
        /// </summary>
        [DataMember]
        public SharpPortalResponseStatus StatusCode { get; set; }
    }
}
