// Stand-in for the host platform's identity validation success reason.
using System;

namespace Lantedor.AccessControl.Common.Enumerations
{
    public enum IdentityValidationSucceededEventSubType
    {
        Unknown = 0,
    }
}
