using System.Runtime.Serialization;

namespace Lantedor.LicensePlateManagement.Contracts.DataContracts
{
    /// <summary>
    /// Request view to verify LPR Unit's credentials.
    /// </summary>
    [DataContract(Name = "LprCredentialVerificationRequest", Namespace = "http://schemas.datacontract.org/2018/05/AutoVu.Common.Objects.LpmProtocol")]
    public class LprCredentialVerificationRequest
    {
        /// <summary>
        /// Address of LPR unit to test credentials.
        /// </summary>
        [DataMember]
        public string Address { get; set; }

        /// <summary>
        /// Credentials to test.
        /// </summary>
        [DataMember]
        public Credentials Credentials { get; set; }

        /// <summary>
        /// Port of LPR unit to test credentials.
        /// </summary>
        [DataMember]
        public int Port { get; set; }
    }
}
