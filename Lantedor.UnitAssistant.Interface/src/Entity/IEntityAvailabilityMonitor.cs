namespace Lantedor.UnitAssistant.Interface.Entity
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    /// <summary>
    /// Allows monitoring of an entity availability (available or unavailable)
    /// <remarks>
    /// This service is asynchronous.
    /// </remarks>
    /// </summary>
    public interface IEntityAvailabilityMonitor
    {
        /// <summary>
        /// Raised when an entity is available.
        /// (This means the remote host on which the entity is physically hosted
        /// has reconnected to Security Center).
        /// </summary>
        event EventHandler<EventArgs<Guid>> EntityAvailable;

        /// <summary>
        /// Raised when an entity is unavailable.
        /// (This means the remote host on which the entity is physically hosted
        /// has disconnected from Security Center).
        /// </summary>
        event EventHandler<EventArgs<Guid>> EntityUnavailable;

        /// <summary>
        /// Raised when an entity is removed.
        /// </summary>
        event EventHandler<EventArgs<Guid>> EntityRemoved;

        /// <summary>
        /// Whether the entity is available.
        /// </summary>
        /// <param name="entityGuid"><see cref="Guid" /> of the entity.</param>
        /// <returns>true if the entity is available, false otherwise.</returns>
        bool IsEntityAvailable(Guid entityGuid);

        /// <summary>
        /// Subscribes to <see cref="EntityAvailable"/> and <see cref="EntityUnavailable"/> for
        /// the  provided entity.
        /// </summary>
        /// <param name="entityGuid"><see cref="Guid" /> of the entity.</param>
        Task SubscribeAsync(Guid entityGuid);

        /// <summary>
        /// Subscribes to <see cref="EntityAvailable"/> and <see cref="EntityUnavailable"/> for
        /// the provided entities.
        /// </summary>
        /// <param name="entityGuids"><see cref="Guid" />s of the entities.</param>
        Task SubscribeAsync(IEnumerable<Guid> entityGuids);
    }
}
