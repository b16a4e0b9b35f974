using System;
using System.Xml.Serialization;
using Lantedor.Platform.Interfaces;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.Items;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Platform.Maps.MapObjects
{
    /// <summary>
    /// Represents a door to be placed on a map
    /// </summary>
    [FeatureAvailability(new[] { "3b68e4de-4e4e-406f-9212-41f340717a6a" })]
    [MapObject("DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE1E9", EntityType.Door, typeof(DoorSerializedData))]
    public class MODoor : MOEntity
    {
        /// <summary>
        /// Gets the id of the layer this entity belongs to
        /// </summary>
        public override Guid LayerId
        {
            // A fresh Guid is built on each read, but its value is fixed, so every door reports
            // the same layer.
            get { return new Guid("{2B3D0068-F7E6-4472-951E-57D9C5AAACDC}"); }
        }

        /// <summary>
        /// Gets the type of this MapObject
        /// </summary>
        public override Guid Type
        {
            // Ties this object to the door entity type id, matching the EntityType.Door given in
            // the MapObject attribute.
            get { return EntityTypeId.Door; }
        }

        /// <summary>
        /// Instantiates the view of this map object
        /// </summary>
        /// <returns>The view of this map object</returns>
        public override IMapObjectView CreateView()
        {
            // Each call returns a new view bound to this door.
            return new Door(this);
        }

        /// <summary>
        /// Serialized data when saving / loading a door.
        /// </summary>
        [XmlRoot("Door")]
        public sealed class DoorSerializedData: EntitySerializedData
        {
            /// <summary>
            /// Default initializer for serialization
            /// </summary>
            public DoorSerializedData()
            {
            }

            /// <summary>
            /// Initializes serialized data from a door
            /// </summary>
            /// <param name="door">Door to initialize the serialized data from.</param>
            public DoorSerializedData(MODoor door) : base(door)
            {
            }
        }
    }
}
