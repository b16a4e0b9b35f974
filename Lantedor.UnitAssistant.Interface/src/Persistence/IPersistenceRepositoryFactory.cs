namespace Lantedor.UnitAssistant.Interface.Persistence
{
    /// <summary>
    /// Represents a repository factory to access persisted item.
    /// </summary>
    public interface IPersistenceRepositoryFactory
    {
        /// <summary>
        /// Creates a persistence repository holding items of the specified type.
        /// </summary>
        /// <typeparam name="TPersistedModel">Type of items stored in the repository</typeparam>
        IPersistenceRepository<TPersistedModel> Create<TPersistedModel>()
            where TPersistedModel : class, IPersistedModel<TPersistedModel>;
    }
}
