// Stand-in for the host platform's ids of offline synchronisation payload kinds.
using System;

namespace Lantedor.Synergis.Routables.Actions.OfflineSynchronizationInfo
{
    public enum SerializationId
    {
        None = 0,
        FastCredentialAccessStatus,
        OSSBlacklist,
    }
}
