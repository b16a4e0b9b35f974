// Stand-in for the host platform's offline synchronisation modes of a unit.
using System;

namespace Lantedor.Synergis.Common.Enumerations
{
    public enum OfflineSynchronizationMode
    {
        Automatic = 0,
        Manual,
    }
}
