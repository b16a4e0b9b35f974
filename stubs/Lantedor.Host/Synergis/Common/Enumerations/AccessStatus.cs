// Stand-in for the host platform's access status of a credential or cardholder.
using System;

namespace Lantedor.Synergis.Common.Enumerations
{
    public enum AccessStatus
    {
        Invalid = 0,
        Authorized,
        Deactivated,
        Not_Associated,
        Clear205,
        Granted,
        Valid,
        Active,
        Disabled,
    }
}
