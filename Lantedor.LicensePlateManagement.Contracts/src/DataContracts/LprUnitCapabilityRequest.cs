/*
 * Data contract holding an LPR unit's address, port and a switch for ignoring certificate errors,
 * under a fixed contract name and namespace so the wire format stays stable.
 */
using System.Runtime.Serialization;

namespace Lantedor.LicensePlateManagement.Contracts.DataContracts
{
    [DataContract(Name = "LprUnitCapabilityRequest", Namespace = "http://schemas.datacontract.org/" + "2018/05/AutoVu.Common.Objects.LpmProtocol")]
    public class LprUnitCapabilityRequest
    {
        [DataMember]
        public string Address { get; set; }

        [DataMember]
        public bool IgnoreCertificateError { get; set; }

        [DataMember]
        public int Port { get; set; }
    }
}
