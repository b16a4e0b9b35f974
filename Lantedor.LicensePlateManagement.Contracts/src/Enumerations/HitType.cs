/*
 * Kinds of hit, Hotlist, Overtime, Permit and SharedPermit, with explicit values 0 to 3.
 */
using System.Runtime.Serialization;

namespace Lantedor.LicensePlateManagement.Contracts.Enumerations
{
    [DataContract(Name = "HitType", Namespace = "http://schemas.datacontract.org/2004/07/Lantedor.Synergis.Common.Enumerations")]
    public enum HitType
    {
        [EnumMember]
        Hotlist = 0,
        [EnumMember]
        Overtime = 1,
        [EnumMember]
        Permit = 2,
        [EnumMember]
        SharedPermit = 3
    }
}
