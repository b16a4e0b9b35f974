using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Xml.Serialization;
using Lantedor.Epsilon.Common.Interfaces.Pages;
using Lantedor.Platform.Interfaces;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.Helpers;
using Lantedor.Platform.Maps.Items;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Maps.MapObjects
{
    /// <summary>
    /// Represents an image to be placed on a map
    /// </summary>
    [MapObject("0907310E-CA60-40AD-98C1-C4B6E5D1359C", typeof(ImageSerializedData))]
    public class MOImage : MOLink
    {
        /// <summary>
        /// Gets or sets the entity id this image is linked to. This is the origin of the photo.
        /// </summary>
        public Guid EntityId { get; set; }

        /// <summary>
        /// Gets or sets the length to which captured data is stretched to fit the view port of the image
        /// </summary>
        public Stretch Stretch { get; set; }

        /// <summary>
        /// Gets the type of this MapObject
        /// </summary>
        public override Guid Type
        {
            // Images have no entity type in their MapObject attribute; only this id identifies
            // them.
            get { return EntityTypeId.Image; }
        }

        /// <summary>
        /// Instantiates the view of this map object
        /// </summary>
        /// <returns>The view of this map object</returns>
        public override IMapObjectView CreateView()
        {
            return new ImageItem(this);
        }

        /// <summary>
        /// Fill the most-derived instance with data from its serialized form.
        /// </summary>
        /// <param name="proxy">Proxy where to save the map object.</param>
        /// <param name="mapId">Identifier of the map when saving map objects.</param>
        /// <param name="data">
        /// The serialized data for the derived item
        /// </param>
        protected override void FillWithSerializedData(IDatastoreProxy proxy, Guid mapId, SerializedData data)
        {
            // The base fill runs first, which stores the pending links before the image fields are
            // read.
            base.FillWithSerializedData(proxy, mapId, data);

            var imageSerializedData = data as ImageSerializedData;
            if (imageSerializedData != null)
            {
                Stretch = imageSerializedData.Stretch;
                // EntityId is taken from the saved Entity element, which holds the Link value at
                // save time.
                EntityId = imageSerializedData.Entity;
            }
        }
        
        /// <summary>
        /// Gets the serialized data for the derived item when the map object is in the new serialized format.
        /// </summary>
        /// <param name="proxy">Proxy where to save the map object.</param>
        /// <param name="mapId">Identifier of the map when saving map objects.</param>
        /// <returns>
        /// The serialized data for the derived item when the map object is in the new serialized (XML)
        /// format. Returns null to perform the old serialization (binary).
        /// </returns>
        protected override object GetSerializedData(IDatastoreProxy proxy, Guid mapId)
        {
            // The cast assumes the base returns ImageSerializedData for this type; any other type
            // throws InvalidCastException.
            var imageSerializedData = (ImageSerializedData)base.GetSerializedData(proxy, mapId);
            imageSerializedData.Stretch = Stretch;
            // Overwrites the Entity set by the constructor with the current Link, or Guid.Empty
            // when there is no link.
            imageSerializedData.Entity = Link.GetValueOrDefault();

            return imageSerializedData;
        }

        /// <summary>
        /// Serialized data when saving / loading an image.
        /// </summary>
        [XmlRoot("Image")]
        public sealed class ImageSerializedData : LinkSerializedData
        {
            /// <summary>
            /// Default initializer for serialization
            /// </summary>
            public ImageSerializedData()
            {
            }

            /// <summary>
            /// Initializes serialized data from an Image
            /// </summary>
            /// <param name="image">Image to initialize the serialized data from.</param>
            public ImageSerializedData(MOImage image) : base(image)
            {
                // Hides the base Entity member, so the saved value is whichever one the XML
                // serializer picks for this type.
                Entity = image.Link.GetValueOrDefault();
            }

            /// <summary>
            /// Gets or sets how to stretch the image
            /// </summary>
            [XmlElement("Stretch")]
            public Stretch Stretch { get; set; }

            /// <summary>
            /// Gets or sets the entity guid this image is linked to. This entity is the origin of the photo.
            /// </summary>
            [XmlElement("Entity")]
            public Guid Entity { get; set; }
        }
    }
}
