namespace Lantedor.Synergis.Windows.Data.Search
{
    using System;

    using Lantedor.Synergis.Common.Config;
    using Lantedor.Synergis.Common.Enumerations;

    /// <summary>
    /// Validates if entities should use an Entity search provider that will manage the full entity searching logic
    /// (references, add, and remove)
    /// </summary>
    public sealed class EntitySearchProviderAttribute : Attribute
    {
        #region Properties

        /// <summary>
        /// Entity types to allow in this Entity search provider
        /// </summary>
        public IEntityTypeCollectionData EntityTypes { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EntitySearchProviderAttribute"/> class.
        /// </summary>
        public EntitySearchProviderAttribute(params EntityType[] entityTypes)
        {
            // Stores the types given in the attribute usage; with no arguments the collection is
            // built from an empty array.
            EntityTypes = new EntityTypeCollectionData(entityTypes);
        }

        #endregion
    }
}
