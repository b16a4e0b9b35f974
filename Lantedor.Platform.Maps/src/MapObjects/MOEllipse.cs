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
    /// Represents a Ellipse to be placed on a map
    /// </summary>
    [MapObject("79112DA3-3D3F-443E-8109-F2EA29D85035", typeof(EllipseSerializedData))]
    public class MOEllipse : MOShape
    {
        /// <summary>
        /// Gets the type of this MapObject
        /// </summary>
        public override Guid Type
        {
            // Ellipses have no entity type in their MapObject attribute; only this id identifies
            // them.
            get { return EntityTypeId.Ellipse; }
        }

        /// <summary>
        /// Instantiates the view of this map object
        /// </summary>
        /// <returns>The view of this map object</returns>
        public override IMapObjectView CreateView()
        {
            // Each call returns a new ellipse view bound to this shape.
            return new EllipseShapeItem(this);
        }

        /// <summary>
        /// Serialized data when saving / loading an Ellipse.
        /// </summary>
        [XmlRoot("Ellipse")]
        public sealed class EllipseSerializedData : ShapeSerializedData
        {
            /// <summary>
            /// Default initializer for serialization
            /// </summary>
            public EllipseSerializedData()
            {
            }

            /// <summary>
            /// Initializes serialized data from an Ellipse
            /// </summary>
            /// <param name="ellipse">Ellipse to initialize the serialized data from.</param>
            public EllipseSerializedData(MOEllipse ellipse) : base(ellipse)
            {
            }
        }
    }
}
