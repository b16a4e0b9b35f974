namespace Lantedor.UnitAssistant.Interface.Entity
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    /// <summary>
    /// Events are raised only for entities passed to SubscribeAsync.
    /// </summary>
    public interface IEntityStateMonitor
    {
        /// <summary>
        /// Occurs when [entity state changed].
        /// </summary>
        event EventHandler<EventArgs<EntityStateChange>> EntityStateChanged;

        /// <summary>
        /// Occurs when [entity removed].
        /// </summary>
        event EventHandler<EventArgs<Guid>> EntityRemoved;

        /// <summary>
        /// Returns the current state of a entity.
        /// </summary>
        /// <param name="entityGuid"><see cref="Guid" /> of the entity.</param>
        EntityState GetEntityState(Guid entityGuid);

        /// <summary>
        /// Subscribes to <see cref="EntityStateChanged"/> for the provided entity.
        /// </summary>
        /// <remarks>This service is asynchronous.</remarks>
        /// <param name="entityGuid"><see cref="Guid" /> of the entity.</param>
        Task SubscribeAsync(Guid entityGuid);

        /// <summary>
        /// Subscribes to <see cref="EntityStateChanged"/> for the provided entities.
        /// </summary>
        /// <remarks>This service is asynchronous.</remarks>
        /// <param name="entitiesGuid"><see cref="Guid" />s of the entities.</param>
        Task SubscribeAsync(IEnumerable<Guid> entitiesGuid);
    }
}
