// Stand-in for the host platform's door auto-unlock event type.
using System;

namespace Lantedor.AccessControl.Common.Enumerations
{
    public enum AutoUnlockEventType
    {
        Unknown = 0,
        Started,
        Stopped,
    }
}
