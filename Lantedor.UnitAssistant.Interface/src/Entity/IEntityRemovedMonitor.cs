namespace Lantedor.UnitAssistant.Interface.Entity
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Allows monitoring of an entity retrieval (available or unavailable)
    /// </summary>
    public interface IEntityRemovedMonitor
    {
        /// <summary>
        /// Raised when an entity is no longer in the entities list (meaning its guid is not in the entity list anymore).
        /// </summary>
        event EventHandler<EventArgs<IEnumerable<Guid>>> EntitiesRemoved;
    }
}
