using System;
using System.Runtime.Serialization;

namespace Lantedor.LicensePlateManagement.Contracts.DataContracts
{
    /// <summary>
    /// Connection result info.
    /// </summary>
    [Serializable]
    [DataContract(Name = "ConnectionResult", Namespace = "http://schemas.datacontract.org/2004/07/AutoVu.Common.Objects.LpmService")]
    public class ConnectionResult
    {
        /// <summary>
        /// The error.
        /// </summary>
        [DataMember]
        public SystemError Error { get; set; }

        /// <summary>
        /// Is well connected?
        /// </summary>
        [DataMember]
        public bool IsSuccessful { get; set; }
    }
}
