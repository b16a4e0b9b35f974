using Lantedor.Synergis.Common.Enumerations;
using System;

namespace Lantedor.Platform.Maps.Interfaces
{
    /// <summary>
    ///     Common interface for a CAD entity
    /// </summary>
    public interface ICadEntity : IEquatable<ICadEntity>
    {
        /// <summary>
        ///     Gets the name of the entity.
        /// </summary>
        string Name
        {
            // Read-only here; implementations decide how the name is set.
            get;
        }

        /// <summary>
        ///     Gets or sets the entity type of the entity.
        /// </summary>
        EntityTypeData EntityType
        {
            // Settable, unlike Name, so the entity type can be assigned after construction.
            get;
            set;
        }
    }
}
