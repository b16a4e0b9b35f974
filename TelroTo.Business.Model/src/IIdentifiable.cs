namespace TelroTo.Business.Model
{
    /// <summary>
    /// Represents an object that has a unique identifier.
    /// </summary>
    /// <typeparam name="TId">The type of the identifier.</typeparam>
    /// <typeparam name="TEntity">The type of the entity.</typeparam>
    public interface IIdentifiable<TId, in TEntity>
    {
        /// <summary>
        /// Gets this instance's identifier.
        /// </summary>
        /// <returns>The identifier.</returns>
        TId GetId();

        /// <summary>
        /// Tests if two identifiers are equal.
        /// </summary>
        /// <param name="id">The identifier to test.</param>
        /// <returns><c>true</c> if the identifiers are equal; <c>false</c> otherwise.</returns>
        bool IdEquals(TId id);

        /// <summary>
        /// Tests if two entities are equal.
        /// </summary>
        /// <param name="other">The entity to compare with.</param>
        /// <returns><c>true</c> if the entities are equal; <c>false</c> otherwise.</returns>
        bool IdEquals(TEntity other);
    }
}
