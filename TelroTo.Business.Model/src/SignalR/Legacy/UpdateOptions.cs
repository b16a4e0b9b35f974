using System;

namespace TelroTo.Business.Model.SignalR.Legacy
{
    /// <summary>
    /// Describes what kind of operations are possible with specified update package.
    /// </summary>
    [Flags]
    public enum UpdateOptions
    {
        /// <summary>
        /// Flags combine by bitwise OR, so each new option must be a distinct power of two;
        /// Download | Install gives 6.
        /// </summary>
        None = 0,

        View = 1,
        Download = 2,
        Install = 4
    }
}
