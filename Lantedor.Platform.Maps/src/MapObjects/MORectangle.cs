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
    /// Represents a rectangle to be placed on a map
    /// </summary>
    [MapObject("DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE119", typeof(RectangleSerializedData))]
    public class MORectangle : MOShape
    {
        /// <summary>
        /// Gets the type of this MapObject
        /// </summary>
        public override System.Guid Type
        {
            // Rectangles have no entity type in their MapObject attribute; only this id identifies
            // them.
            get { return EntityTypeId.Rectangle; }
        }
        
        /// <summary>
        /// Instantiates the view of this map object
        /// </summary>
        /// <returns>The view of this map object</returns>
        public override IMapObjectView CreateView()
        {
            // Each call returns a new rectangle view bound to this shape.
            return new RectangleShapeItem(this);
        }

        /// <summary>
        /// Serialized data when saving / loading a rectangle.
        /// </summary>
        [XmlRoot("Rectangle")]
        public sealed class RectangleSerializedData : ShapeSerializedData
        {
            /// <summary>
            /// Default initializer for serialization
            /// </summary>
            public RectangleSerializedData()
            {
            }

            /// <summary>
            /// Initializes serialized data from a rectangle
            /// </summary>
            /// <param name="rectangle">Rectangle to initialize the serialized data from.</param>
            public RectangleSerializedData(MORectangle rectangle) : base(rectangle)
            {
            }
        }
    }
}
