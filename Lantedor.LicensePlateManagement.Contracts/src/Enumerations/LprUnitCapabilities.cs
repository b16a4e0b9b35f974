/*
 * Bit flags for LPR unit capabilities; None is 0 and each capability has its own bit, so
 * IgnoresReboot | SupportsBackgroundSubstraction equals 3.
 */
using System;
using System.Runtime.Serialization;

namespace Lantedor.LicensePlateManagement.Contracts.Enumerations
{
    [Flags]
    [DataContract(Name = "LprUnitCapabilities", Namespace = "http://schemas.datacontract.org/2004/07/AutoVu.Common.Objects.LpmService")]
    public enum LprUnitCapabilities
    {
        [EnumMember]
        None = 0x0000,
        [EnumMember]
        IgnoresReboot = 0x0001,
        [EnumMember]
        SupportsBackgroundSubstraction = 0x0002
    }
}
