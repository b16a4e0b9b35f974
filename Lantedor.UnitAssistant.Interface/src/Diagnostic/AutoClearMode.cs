namespace Lantedor.UnitAssistant.Interface.Diagnostic
{
    using System;

    /// <summary>
    /// Modes used to automatically remove a diagnostic.
    /// </summary>
    [Flags]
    public enum AutoClearMode
    {
        /// <summary>
        /// Flags can be combined; None keeps the diagnostic until it is removed.
        /// </summary>
        None = 0,

        OnEntityBecomingAvailable = 1,

        OnTimerWhenEntityAvailable = 2,

        /// <summary>
        /// OnTimer clears the diagnostic whether or not the entity is available.
        /// </summary>
        OnTimer = 4
    }
}
