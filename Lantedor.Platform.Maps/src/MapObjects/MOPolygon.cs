using System;
using System.Xml.Serialization;
using Lantedor.Platform.Interfaces;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.Helpers;
using Lantedor.Platform.Maps.Items;
using Lantedor.Drawing;

namespace Lantedor.Platform.Maps.MapObjects
{
    /// <summary>
    /// Represents a polygon to be placed on a map
    /// </summary>
    [MapObject("DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE120", typeof(PolygonSerializedData))]
    public class MOPolygon : MOShape
    {
        /// <summary>
        /// Gets or sets whether this polygon is a polyline
        /// </summary>
        public bool IsPolyline { get; set; }

        /// <summary>
        /// Gets or sets the text
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Gets the type of this MapObject
        /// </summary>
        public override Guid Type
        {
            // Polygons have no entity type in their MapObject attribute; only this id identifies
            // them.
            get { return EntityTypeId.Polygon; }
        }

        /// <summary>
        /// Gets the id of the layer this entity belongs to
        /// </summary>
        public override Guid LayerId
        {
            // Unlike the other objects, the layer follows this object's own entity type instead of
            // a fixed id.
            get { return MapsHelper.GetLayerIdForEntityType(GetEntityType()); }
        }

        /// <summary>
        /// Instantiates the view of this map object
        /// </summary>
        /// <returns>The view of this map object</returns>
        public override IMapObjectView CreateView()
        {
            // Each call returns a new polygon view bound to this shape.
            return new PolygonShapeItem(this);
        }

        /// <summary>
        /// Fill the most-derived instance with data from its serialized form.
        /// </summary>
        /// <param name="proxy">Proxy where to save the map object.</param>
        /// <param name="mapId">Identifier of the map when saving map objects.</param>
        /// <param name="data">The serialized data for the derived item</param>
        protected override void FillWithSerializedData(Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy proxy, Guid mapId, SerializedData data)
        {
            // The base fill runs first, so the shape fields are loaded before IsPolyline and Text.
            base.FillWithSerializedData(proxy, mapId, data);

            var polygonSerializedData = data as PolygonSerializedData;
            if (polygonSerializedData != null)
            {
                IsPolyline = polygonSerializedData.IsPolyline;
                Text = polygonSerializedData.Text;
            }
        }

        /// <summary>
        /// Serialized data when saving / loading a polygon.
        /// </summary>
        [XmlRoot("Polygon")]
        public class PolygonSerializedData : ShapeSerializedData
        {
            /// <summary>
            /// Default initializer for serialization
            /// </summary>
            public PolygonSerializedData()
            {
            }

            /// <summary>
            /// Initializes serialized data from a polygon
            /// </summary>
            /// <param name="polygon">Polygon to initialize the serialized data from.</param>
            public PolygonSerializedData(MOPolygon polygon) : base(polygon)
            {
                IsPolyline = polygon.IsPolyline;
                Text = polygon.Text;
            }

            /// <summary>
            /// Gets or sets whether this polygon is a polyline
            /// </summary>
            [XmlElement("IsPolyline")]
            public bool IsPolyline { get; set; }

            /// <summary>
            /// Gets or sets the text
            /// </summary>
            [XmlElement("Text")]
            public string Text { get; set; }
        }
    }
}
