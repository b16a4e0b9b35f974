using System;

namespace TelroTo.Business.Model.Updates
{
    /// <summary>
    /// Describes what kind of operations are possible with specified update package.
    /// </summary>
    [Flags]
    public enum UpdateOptions
    {
        /// <summary>
        /// Kept numerically identical to the SignalR copies; a new flag needs the next free power
        /// of two, 8.
        /// </summary>
        None = 0,

        View = 1,
        Download = 2,
        Install = 4
    }
}
