using System;
using System.Runtime.Serialization;

namespace Lantedor.LicensePlateManagement.Contracts.DataContracts
{
    /// <summary>
    /// Represents a read from LPR Unit.
    /// </summary>
    [Serializable]
    [DataContract(Name = "LprUnitReadData", Namespace = "http://schemas.datacontract.org/2004/07/AutoVu.Common.Objects.LpmService")]
    public class LprUnitReadData : ReadData
    {
        /// <summary>
        /// The device name  of the LPR unit Camera that took the read.
        /// </summary>
        [DataMember]
        public string LprDeviceName { get; set; }

        /// <summary>
        /// The serial  number of the LPR unit that produced the read.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string LprUnitSerialNumber { get; set; }
    }
}
