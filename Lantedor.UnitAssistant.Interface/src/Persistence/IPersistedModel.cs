namespace Lantedor.UnitAssistant.Interface.Persistence
{
    using System;

    /// <summary>
    /// Represents a model that can be persisted.
    /// </summary>
    /// <typeparam name="TPersistedModel">The type of the persisted model.</typeparam>
    public interface IPersistedModel<TPersistedModel>
        where TPersistedModel : class, IPersistedModel<TPersistedModel>
    {
        /// <summary>
        /// Identifier of the persisted item.
        /// </summary>
        Guid Id { get; set; }

        /// <summary>
        /// Identity is compared by id, not by content, so two copies with different fields can
        /// still match.
        /// </summary>
        bool IsSameId(TPersistedModel other);

        /// <summary>
        /// Returns a copy of the model.
        /// </summary>
        TPersistedModel Clone();
    }
}
