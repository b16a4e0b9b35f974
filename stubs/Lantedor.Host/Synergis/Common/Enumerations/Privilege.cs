// Stand-in for the host platform's user privilege enumeration.
using System;

namespace Lantedor.Synergis.Common.Enumerations
{
    public enum Privilege
    {
        None = 0,
        AddAccessControlUnits,
        DeleteAccessControlUnits,
        ModifyVideoUnits,
        EditPartitionMemberships,
    }
}
