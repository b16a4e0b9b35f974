using System;
using System.Xml.Serialization;
using Lantedor.Epsilon.Common.Interfaces.Pages;
using Lantedor.Platform.Interfaces;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.Items;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Platform.Maps.MapObjects
{
    /// <summary>
    /// Represents a map to be placed on a map
    /// </summary>
    [MapObject("B23BD887-1EFF-41AA-8152-9EF204A365C5", EntityType.Map, typeof(MapSerializedData))]
    public class MOMap : MOEntity
    {
        /// <summary>
        /// Gets the id of the layer this entity belongs to
        /// </summary>
        public override Guid LayerId
        {
            // A fresh Guid is built on each read, but its value is fixed, so every linked map
            // reports the same layer.
            get { return new Guid("{6795529A-7F89-49CB-8C0D-99E7B1B1A8A6}"); }
        }

        /// <summary>
        /// Gets the type of this MapObject
        /// </summary>
        public override Guid Type
        {
            // Ties this object to the map entity type id, matching the EntityType.Map given in the
            // MapObject attribute.
            get { return EntityTypeId.Map; }
        }

        /// <summary>
        /// Not clusterable
        /// </summary>
        public override bool IsClusterable => false;

        /// <summary>
        /// Instantiates the view of this map object
        /// </summary>
        /// <returns>The view of this map object</returns>
        public override IMapObjectView CreateView()
        {
            // Fully qualified to tell the Items.Map view apart from the other names "Map" in
            // scope.
            return new global::Lantedor.Platform.Maps.Items.Map(this);
        }

        /// <summary>
        /// Serialized data when saving / loading a map.
        /// </summary>
        [XmlRoot("Map")]
        public sealed class MapSerializedData : EntitySerializedData
        {
            /// <summary>
            /// Default initializer for serialization
            /// </summary>
            public MapSerializedData()
            {
            }

            /// <summary>
            /// Initializes serialized data from a map
            /// </summary>
            /// <param name="map">Map to initialize the serialized data from.</param>
            public MapSerializedData(MOMap map) : base(map)
            {
            }
        }
    }
}
