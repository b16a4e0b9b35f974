using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using Lantedor.Mapping.Interface;
using Lantedor.Platform.Interfaces;
using Lantedor.Platform.Maps.Common;
using GMap.NET.WindowsPresentation;
using Lantedor.Drawing;

namespace Lantedor.Platform.Maps.MapObjects
{
    /// <summary>
    /// MOLink based map objects that has a background and fill color and opacity.
    /// </summary>
    public abstract class MOShape : MOLink, IOverrideLayerIdSupport
    {
        /// <summary>
        /// Gets or sets whether this line is visible from a camera's field of view.
        /// </summary>
        public bool BlockFieldOfView { get; set; }

        /// <summary>
        /// Gets or sets the color of the border
        /// </summary>
        public Color BorderColor { get; set; }

        /// <summary>
        /// Gets or sets the thickness of the border
        /// </summary>
        public Thickness BorderThickness { get; set; }

        /// <summary>
        /// Gets or sets the id of the entity this shape is linked to
        /// </summary>
        public Guid EntityId { get; set; }

        /// <summary>
        /// Gets or sets the layer id of this entity
        /// </summary>
        public Guid OverrideLayerId { get; set; }

        /// <summary>
        /// Gets or sets the opacity of this item
        /// </summary>
        public double Opacity { get; set; }

        /// <summary>
        /// Gets or sets the list of geo points that a polyline or polygon is made
        /// </summary>
        public List<System.Windows.Point> Points { get; set; }

        /// <summary>
        /// Specify that the FieldOfView has the same height as the entity/item (Camera)
        /// </summary>
        public bool BlockFieldOfViewUsingAltitude { get; set; }

        /// <summary>
        /// Specify the height (in meter) of the FieldOfView
        /// </summary>
        public double Altitude { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        protected MOShape()
        {
            // New shapes start fully opaque, since a default double would make them invisible.
            Opacity = 1.0;
        }

        /// <summary>
        /// Fill the most-derived instance with data from its serialized form.
        /// </summary>
        /// <param name="proxy">Proxy where to save the map object.</param>
        /// <param name="mapId">Identifier of the map when saving map objects.</param>
        /// <param name="data">The serialized data for the derived item</param>
        protected override void FillWithSerializedData(Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy proxy, Guid mapId, SerializedData data)
        {
            // The link fill runs first, so pending links are stored before the shape fields are
            // read.
            base.FillWithSerializedData(proxy, mapId, data);

            var shapeData = data as ShapeSerializedData;
            if (shapeData != null)
            {
                // Colors are stored as ARGB integers and turned back into Color values on load.
                Background = shapeData.Background.FromArgb();
                BorderColor = shapeData.BorderColor.FromArgb();
                BorderThickness = shapeData.BorderThickness;
                BlockFieldOfView = shapeData.BlockFieldOfView;
                Opacity = shapeData.Opacity;
                EntityId = shapeData.Entity;
                // The saved list is used as it is, so a missing element leaves Points null.
                Points = shapeData.Points;
                BlockFieldOfViewUsingAltitude = shapeData.BlockFieldOfViewUsingAltitude;
                Altitude = shapeData.Altitude;
                // Only entries that implement IStateColor are kept; a null list stays null.
                StateColors = shapeData.StateColors?.OfType<IStateColor>().ToList();
            }
        }
        
        /// <summary>
        /// Serialized data when saving /loading a shape.
        /// </summary>
        public abstract class ShapeSerializedData : LinkSerializedData
        {
            /// <summary>
            /// Gets or sets whether this line is visible from a camera's field of view.
            /// </summary>
            [XmlElement("BlockFieldOfView")]
            public bool BlockFieldOfView { get; set; }

            /// <summary>
            /// Gets or sets the color of the border
            /// </summary>
            [XmlElement("BorderColor")]
            public int BorderColor { get; set; }

            /// <summary>
            /// Gets or sets the thickness of the border
            /// </summary>
            [XmlElement("BorderThickness")]
            public Thickness BorderThickness { get; set; }

            /// <summary>
            /// Gets or sets the id of the entity this shape is linked to.
            /// </summary>
            [XmlElement("Entity")]
            public Guid Entity { get; set; }

            /// <summary>
            /// Gets or sets the opacity of this item
            /// </summary>
            [XmlElement("Opacity")]
            public double Opacity { get; set; }

            /// <summary>
            /// Gets or sets the list of geo points that a polyline or polygon is made
            /// </summary>
            [XmlElement("Points")]
            public List<System.Windows.Point> Points { get; set; }

            /// <summary>
            /// Specify that the FieldOfView has the same height as the entity/item (Camera)
            /// </summary>
            [XmlElement("BlockFieldOfViewUsingAltitude")]
            public bool BlockFieldOfViewUsingAltitude { get; set; }

            /// <summary>
            /// Specify the height (in meter) of the FieldOfView
            /// </summary>
            [XmlElement("Altitude")]
            public double Altitude { get; set; }

            /// <summary>
            /// Default initializer for serialization
            /// </summary>
            protected ShapeSerializedData()
            {
            }

            /// <summary>
            /// Initializes serialized data from a shape
            /// </summary>
            /// <param name="shape">Shape to initialize the serialized data from.</param>
            protected ShapeSerializedData(MOShape shape) : base(shape)
            {
                // Colors are written as ARGB integers, matching FromArgb on load.
                Background = shape.Background.ToArgb();
                BorderColor = shape.BorderColor.ToArgb();
                BorderThickness = shape.BorderThickness;
                BlockFieldOfView = shape.BlockFieldOfView;
                // The saved Entity is the current Link, or Guid.Empty when there is none, not the
                // EntityId property.
                Entity = shape.Link.GetValueOrDefault();
                Opacity = shape.Opacity;
                // The list is shared by reference with the shape, so later edits to one are seen
                // by the other.
                Points = shape.Points;
                // Only StateColor instances are saved; other IStateColor types are dropped.
                StateColors = shape.StateColors?.OfType<StateColor>().ToList();
                BlockFieldOfViewUsingAltitude = shape.BlockFieldOfViewUsingAltitude;
                Altitude = shape.Altitude;
            }
        }
    }
}
