using System;
using System.Runtime.Serialization;

namespace Lantedor.LicensePlateManagement.Contracts.DataContracts
{
    /// <summary>
    /// Request view for LPR Unit swap.
    /// </summary>
    [DataContract(Name = "LprUnitSwapRequest", Namespace = "http://schemas.datacontract.org/2018/05/AutoVu.Common.Objects.LpmProtocol")]
    public class LprUnitSwapRequest
    {
        /// <summary>
        /// New Scanning unit GUID.
        /// </summary>
        [DataMember]
        public Guid NewUnitId { get; set; }

        /// <summary>
        /// New Scanning unit serial number.
        /// </summary>
        [DataMember]
        public string NewUnitSerialNumber { get; set; }

        /// <summary>
        /// Original Scanning unit GUID.
        /// </summary>
        [DataMember]
        public Guid OriginalUnitId { get; set; }

        /// <summary>
        /// Original Scanning unit serial number.
        /// </summary>
        [DataMember]
        public string OriginalUnitSerialNumber { get; set; }
    }
}
