// Stand-in for the host platform's action asking a unit's offline synchronisation.
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Routables.Actions
{
    public class TriggerOfflineSynchronizationAction
    {
        public Guid Unit { get; set; }
        public OfflineSynchronizationOperationType Type { get; set; }
    }
}
