namespace Lantedor.Platform.Maps.Items
{
    using Lantedor.Epsilon.Common.Interfaces.Pages;
    using Lantedor.Platform.Interfaces.Maps;
    using Lantedor.Platform.Maps.Helpers;
    using Lantedor.Platform.Maps.MapObjects;
    using Lantedor.Synergis.Common.Enumerations;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A graphical object representing an area.
    /// </summary>
    [MapLayer("{9B870E9C-8F7C-4A11-BC65-E7EF4208C305}", 296, 2200)]
    public class Area : ShapedEntityItem
    {
        /// <inheritdoc/>
        public override Guid LayerId
        {
            // The layer id comes from the helper for the area entity type rather than from the
            // MapLayer attribute.
            get { return MapsHelper.GetLayerIdForEntityType(EntityType.Area); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Area"/> class.
        /// </summary>
        /// <param name="area">
        /// The area.
        /// </param>
        public Area(MOArea area)
            : base(area)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Area"/> class.
        /// </summary>
        /// <param name="entityId">
        /// The entity id.
        /// </param>
        public Area(Guid entityId)
            : base(entityId)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Area"/> class.
        /// </summary>
        public Area()
        {
        }

        /// <inheritdoc/>
        protected override IMapObject CreateMapObject()
        {
            // New area items start from an empty area map object.
            return new MOArea();
        }

        /// <summary>
        /// Returns a list of PrefetchQueryData that defines what dataware house query to execute to prefetch a series of data model data.
        /// </summary>
        /// <returns>List of PrefetchQueryData</returns>
        public override IEnumerable<PrefetchQueryData> Prefetch()
        {
            // Prefetches only the name and status of this area's entity. While no entity is set,
            // the query uses Guid.Empty.
            return new List<PrefetchQueryData>()
            {
                new PrefetchQueryData(m_entityId, ValidFlags.Name | ValidFlags.EntityStatus),
            };
        }
    }
}
