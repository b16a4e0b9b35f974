namespace Lantedor.UnitAssistant.Interface.Persistence
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Represents a repository to access persisted item.
    /// </summary>
    public interface IPersistenceRepository<TPersistedModel> : IDisposable
        where TPersistedModel : class, IPersistedModel<TPersistedModel>
    {
        /// <summary>
        /// Returns a collection of all enumerated persisted items.
        /// </summary>
        /// <exception cref="InvalidOperationException">Could not asynchronously retrieve the list of items.</exception>
        Task<IEnumerable<TPersistedModel>> GetAllAsync(CancellationToken ct);

        /// <summary>
        /// Returns an enumerated list of persisted items that match the specified condition.
        /// </summary>
        /// <param name="query">Query used to retrieve targeted items.</param>
        /// <param name="ct">Cancellation token.</param>
        /// <exception cref="InvalidOperationException">Could not asynchronously retrieve the list of items.</exception>
        Task<IEnumerable<TPersistedModel>> GetAllAsync(Func<IQueryable<TPersistedModel>, IQueryable<TPersistedModel>> query, CancellationToken ct);

        /// <summary>
        /// Returns the first element of a sequence that satisfies a specified condition or a default value if no such element is found.
        /// </summary>
        /// <param name="query">Query used to retrieve the first item.</param>
        /// <param name="ct">Cancellation token.</param>
        Task<TPersistedModel> GetFirstOrDefaultAsync(Func<IQueryable<TPersistedModel>, IQueryable<TPersistedModel>> query, CancellationToken ct);

        /// <summary>
        /// Creates a new persisted item.
        /// </summary>
        /// <remarks>
        /// Persisted item should be finalized by a call to<see cref="PersistChangesAsync(CancellationToken)" />.
        /// </remarks>
        /// <param name="persistedModel">The persisted model.</param>
        void Create(TPersistedModel persistedModel);

        /// <summary>
        /// Updates an existing persisted item.
        /// </summary>
        /// <remarks>
        /// Persisted item should be finalized by a call to<see cref="PersistChangesAsync(CancellationToken)" />.
        /// </remarks>
        /// <param name="persistedModel">The persisted model.</param>
        void Update(TPersistedModel persistedModel);

        /// <summary>
        /// Deletes the persisted item.
        /// </summary>
        /// <param name="id">Identifier of the item to be deleted.</param>
        /// <param name="ct">Cancellation token.</param>
        Task DeleteAsync(Guid id, CancellationToken ct);

        /// <summary>
        /// Deletes the persisted item(s) matching the query.
        /// </summary>
        /// <param name="query">Query used to retrieve targeted items.</param>
        /// <param name="ct">Cancellation token.</param>
        Task DeleteAllAsync(Func<IQueryable<TPersistedModel>, IQueryable<TPersistedModel>> query, CancellationToken ct);

        /// <summary>
        /// Persists changes made on repository's persisted items
        /// (with <see cref="Create" />, <see cref="Update" />, or <see cref="DeleteAsync(Guid, CancellationToken)" />).
        /// </summary>
        /// <param name="ct">Cancellation token.</param>
        Task PersistChangesAsync(CancellationToken ct);
    }
}
