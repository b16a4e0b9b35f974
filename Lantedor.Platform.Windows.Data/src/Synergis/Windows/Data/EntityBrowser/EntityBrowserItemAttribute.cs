using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Windows.Data.EntityBrowser
{
    /// <summary>
    /// An attribute to associate an implementation of an IEntityBrowserItem with an entity type.
    /// </summary>
    public sealed class EntityBrowserItemAttribute : Attribute
    {
        #region Properties

        /// <summary>
        /// Gets the entity Type.
        /// </summary>
        public EntityType EntityType { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="T:EntityBrowserItemAttribute"/> class.
        /// </summary>
        /// <param name="entityType">Entity Type for which we want to register the specified item.</param>
        public EntityBrowserItemAttribute(EntityType entityType)
        {
            // Set only here, so each attribute names exactly one entity type. Without an
            // AttributeUsage, a class can carry only one of these.
            EntityType = entityType;
        }

        #endregion
    }
}
