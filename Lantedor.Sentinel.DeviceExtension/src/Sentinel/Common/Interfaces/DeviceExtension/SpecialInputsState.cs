/*
 * Groups the states of three special inputs, AC failure, battery failure and tamper, and prints
 * each one inside literal braces.
 */
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.AccessManager;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public class SpecialInputsState
    {
        public InputState AcFail { get; set; }
        public InputState BatteryFail { get; set; }
        public InputState Tamper { get; set; }

        public override string ToString() => $"SpecialInputsState AcFail: {{{AcFail}}} BatteryFail: {{{BatteryFail}}} Tamper: {{{Tamper}}}";
    }
}
