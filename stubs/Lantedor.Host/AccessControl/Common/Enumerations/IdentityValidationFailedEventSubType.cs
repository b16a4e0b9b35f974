// Stand-in for the host platform's identity validation failure reason.
using System;

namespace Lantedor.AccessControl.Common.Enumerations
{
    public enum IdentityValidationFailedEventSubType
    {
        Unknown = 0,
    }
}
