// Stand-in for the host platform's single-person check failure reason.
using System;

namespace Lantedor.AccessControl.Common.Enumerations
{
    public enum SinglePersonCheckFailedEventSubType
    {
        Unknown = 0,
    }
}
