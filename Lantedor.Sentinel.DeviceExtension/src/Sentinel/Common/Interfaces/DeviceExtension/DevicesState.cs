/*
 * Bundles input and output states, each keyed by a string, into one holder whose properties cannot
 * be reassigned after construction.
 */
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.AccessManager;
using Lantedor.Synergis.Common.Interfaces.DeviceExtension;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public sealed class DevicesState
    {
        public IDictionary<string, InputState> InputStates { get; }
        public IDictionary<string, OutputState> OutputStates { get; }

        public DevicesState(
            IDictionary<string, InputState> InputStates,
            IDictionary<string, OutputState> OutputStates)
        {
            // Stores the caller's dictionary references without copying or null checks, so later
            // edits to either dictionary show through here.
            this.InputStates = InputStates;
            this.OutputStates = OutputStates;
        }
    }
}
