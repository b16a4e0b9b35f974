/*
 * Actions on a hit, with implicit values: NotEnforced is 0, None is 3 and Enforced is 4, so
 * reordering the members changes their numbers.
 */
using System.Runtime.Serialization;

namespace Lantedor.LicensePlateManagement.Contracts.Enumerations
{
    [DataContract(Name = "HitUserAction", Namespace = "http://schemas.datacontract.org/2004/07/Lantedor.Synergis.Common.Enumerations")]
    public enum HitUserAction
    {
        [EnumMember]
        NotEnforced,
        [EnumMember]
        Accepted,
        [EnumMember]
        Rejected,
        [EnumMember]
        None,
        [EnumMember]
        Enforced
    }
}
