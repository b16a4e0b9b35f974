using System.Runtime.Serialization;

namespace Lantedor.LicensePlateManagement.Contracts.Enumerations
{
    /// <summary>
    /// None means no failure; new reasons go at the end so existing values stay fixed.
    /// </summary>
    [DataContract(Name = "FailureReason", Namespace = "http://schemas.datacontract.org/2004/07/AutoVu.Common.Objects.LpmService")]
    public enum FailureReason
    {
        [EnumMember]
        None = 0,
        [EnumMember]
        DatabaseDown = 1,
        [EnumMember]
        ConversionError = 2,
        /// <summary>
        /// Used when we expect the SoftwareVersion to be set inside the ReadData but it isn't.
        /// </summary>
        [EnumMember]
        MissingSoftwareVersion = 3,
        /// <summary>
        /// Used when the source entity received inside the message is of an unknown type
        /// </summary>
        [EnumMember]
        SourceEntityNotRecognized = 4,
    }
}
