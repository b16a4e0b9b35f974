using System;
using System.Runtime.Serialization;

namespace Lantedor.LicensePlateManagement.Contracts.DataContracts
{
    /// <summary>
    /// Master key information of the LPR role.
    /// </summary>
    [DataContract(Name = "LprRoleMasterKeyInfo", Namespace = "http://schemas.datacontract.org/2018/05/AutoVu.Common.Objects.LpmProtocol")]
    public class LprRoleMasterKeyInfo
    {
        /// <summary>
        /// Time at which the current key was created. This is used to dtermine if the master key is diffuent from one computer to another.
        /// </summary>
        [DataMember]
        public DateTime KeyCreationTime { get; set; }

        /// <summary>
        /// The master key.
        /// </summary>
        [DataMember]
        public string MasterKey { get; set; }
    }
}
