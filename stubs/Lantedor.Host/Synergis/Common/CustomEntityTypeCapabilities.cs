// Stand-in for the host's capabilities of a custom entity type.
using System;

namespace Lantedor.Synergis.Common
{
    [Flags]
    public enum CustomEntityTypeCapabilities
    {
        None = 0,
        SupportIntegrationEvent = 1,
        DeletableByUser = 1 << 1,
        SupportedForReporting = 1 << 2,
    }
}
