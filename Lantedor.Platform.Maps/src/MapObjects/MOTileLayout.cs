/*
 * Map object for a tile layout entity: the MapObject attribute registers it under
 * EntityType.TileLayout with TileLayoutSerializedData, which stores nothing beyond the base entity
 * data. It reports a fixed layer and the TileLayout type id, and CreateView wraps it in a
 * TileLayout view.
 */
namespace Lantedor.Platform.Maps.MapObjects
{
    using System;
    using System.Xml.Serialization;
    using Lantedor.Platform.Interfaces.Maps;
    using Lantedor.Platform.Maps.Common;
    using Lantedor.Platform.Maps.Items;
    using Lantedor.Synergis.Common.Enumerations;

    /// <summary>
    /// Represents a TileLayout object
    /// </summary>
    [MapObject("E37FC92D-57EA-432F-8436-4A09D58D9BB0", EntityType.TileLayout, typeof(TileLayoutSerializedData))]
    public class MOTileLayout : MOEntity
    {
        /// <inheritdoc />
        public override Guid LayerId
        {
            // A new Guid is parsed from the same constant on every read, so all tile layout
            // objects report one layer.
            get { return new Guid("9B870E9C-8F7C-4A11-BC65-E7EF4208C305"); }
        }

        /// <inheritdoc />
        public override Guid Type
        {
            get { return EntityTypeId.TileLayout; }
        }

        /// <inheritdoc />
        public override IMapObjectView CreateView()
        {
            return new TileLayout(this);
        }

        /// <inheritdoc />
        [XmlRoot("TileLayout")]
        public sealed class TileLayoutSerializedData : EntitySerializedData
        {
            /// <inheritdoc />
            public TileLayoutSerializedData()
            {
            }

            /// <inheritdoc />
            public TileLayoutSerializedData(MOTileLayout tileLayout)
                : base(tileLayout)
            {
            }
        }
    }
}
