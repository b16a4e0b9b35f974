namespace Lantedor.UnitAssistant.Interface.Entity
{
    using System;

    /// <summary>
    /// Watches one entity at a time, chosen through EntityGuid.
    /// </summary>
    public interface IEntityRunningStateWatcher : IDisposable
    {
        /// <summary>
        /// Gets or sets the entity GUID to watch.
        /// </summary>
        Guid EntityGuid { get; set; }

        /// <summary>
        /// Checks if an entity is running.
        /// </summary>
        bool IsRunning { get; }

        /// <summary>
        /// Occurs when a change in running state is detected.
        /// </summary>
        event EventHandler RunningStateChanged;
    }
}
