/*
 * Immutable pair of the events gathered by a successful synchronization and the guards state it
 * produced.
 */
using System.Collections.Generic;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Workflows
{
    class SuccessfulSynchronizationResult
    {
        public SuccessfulSynchronizationResult(IEnumerable<ExtensionEvent> Events, GuardsState NewGuardsState)
        {
            this.Events = Events;
            this.NewGuardsState = NewGuardsState;
        }

        public IEnumerable<ExtensionEvent> Events { get; }

        public GuardsState NewGuardsState { get; }
    }
}
