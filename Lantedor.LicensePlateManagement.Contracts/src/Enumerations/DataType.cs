/*
 * Kinds of data, Zones through Delta, with explicit values 0 to 6 so each name keeps its number if
 * the members are reordered.
 */
using System.Runtime.Serialization;

namespace Lantedor.LicensePlateManagement.Contracts.Enumerations
{
    [DataContract(Name = "DataType", Namespace = "http://schemas.datacontract.org/2004/07/AutoVu.Common.Objects.LpmService")]
    public enum DataType
    {
        [EnumMember]
        Zones = 0,
        [EnumMember]
        PatrollerSettings = 1,
        [EnumMember]
        MatcherSettings = 2,
        [EnumMember]
        Users = 3,
        [EnumMember]
        HotlistIds = 4,
        [EnumMember]
        PermitListIds = 5,
        [EnumMember]
        Delta = 6
    }
}
