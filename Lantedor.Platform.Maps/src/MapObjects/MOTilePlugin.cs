/*
 * Map object for a tile plugin entity, registered under EntityType.TilePlugin with
 * TilePluginSerializedData, which adds nothing to the base entity data. CreateView wraps it in a
 * TilePlugin view, and Prefetch adds a query for the linked entity to the base class's queries.
 */
namespace Lantedor.Platform.Maps.MapObjects
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using Lantedor.Epsilon.Common.Interfaces.Pages;
    using Lantedor.Platform.Interfaces.Maps;
    using Lantedor.Platform.Maps.MapObjects;
    using Lantedor.Platform.Maps.Common;
    using Lantedor.Platform.Maps.Items;
    using Lantedor.Synergis.Common.Enumerations;

    /// <summary>
    /// Represents a console tile
    /// </summary>
    [MapObject("4C127AAB-04CC-4C7C-9898-2808708DDF58", EntityType.TilePlugin, typeof(TilePluginSerializedData))]
    public class MOTilePlugin : MOEntity
    {
        /// <summary>
        /// Gets the hardware guid corresponding to the type of this map object.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public override Guid Type
        {
            get { return EntityTypeId.TilePlugin; }
        }

        public override IMapObjectView CreateView()
        {
            return new TilePlugin(this);
        }

        public override IEnumerable<PrefetchQueryData> Prefetch()
        {
            // A new list is built so the result can hold both the base queries and the link query,
            // even when the base returns null.
            var list = new List<PrefetchQueryData>();

            var parentList = base.Prefetch();
            if (parentList != null)
            {
                list.AddRange(parentList);
            }

            // With no link, only the base queries are returned; the result is never null, and at
            // worst it is an empty list.
            if (Link != null)
            {
                // Requests the linked entity's data with the Entities flag.
                list.Add(new PrefetchQueryData(Link.Value, ValidFlags.Entities));
            }

            return list;
        }

        /// <summary>
        /// Console Tile Serialized Data
        /// </summary>
        [XmlRoot("TilePlugin")]
        public sealed class TilePluginSerializedData : EntitySerializedData
        {
            public TilePluginSerializedData()
            {
            }

            public TilePluginSerializedData(MOTilePlugin tilePlugin)
                : base(tilePlugin)
            {
            }
        }
    }
}
