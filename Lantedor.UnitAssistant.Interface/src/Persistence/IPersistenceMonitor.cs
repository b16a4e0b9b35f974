namespace Lantedor.UnitAssistant.Interface.Persistence
{
    using System;

    /// <summary>
    /// Monitors persistence availability.
    /// </summary>
    public interface IPersistenceMonitor
    {
        /// <summary>
        /// Occurs when [availability changed].
        /// </summary>
        event EventHandler AvailabilityChanged;

        /// <summary>
        /// Gets a value indicating whether database is available to read and write.
        /// </summary>
        bool IsAvailable { get; }
    }
}
