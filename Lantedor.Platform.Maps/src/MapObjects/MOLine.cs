using System;
using System.Linq;
using System.Windows;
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
    /// Represents a line to be placed on a map
    /// </summary>
    [MapObject("DC2D9DD8-4C27-4E9B-B62F-63D04CFC1019", typeof(LineSerializedData))]
    public class MOLine : MOShape
    {
        /// <summary>
        /// Gets the type of this MapObject
        /// </summary>
        public override Guid Type
        {
            // Lines have no entity type in their MapObject attribute; only this id identifies
            // them.
            get { return EntityTypeId.Line; }
        }

        /// <summary>
        /// Gets or sets the X coordinate of the first point in the line
        /// </summary>
        public double X1
        {
            get
            {
                // A missing or empty point list reads as 0.0 and does not create points.
                if (Points != null && Points.Count >= 1)
                {
                    return Points[0].X;
                }
                return 0.0;
            }
            set
            {
                // Pads the list to two points first, so setting one endpoint never indexes past
                // the end.
                EnsureLineContainsTwoPoints();
                Points[0] = new Point(value, Points[0].Y);
            }
        }

        /// <summary>
        /// Gets or sets the Y coordinate of the first point in the line
        /// </summary>
        public double Y1
        {
            get
            {
                if (Points != null && Points.Count >= 1)
                {
                    return Points[0].Y;
                }
                return 0.0;
            }
            set
            {
                EnsureLineContainsTwoPoints();
                Points[0] = new Point(Points[0].X, value);
            }
        }

        /// <summary>
        /// Gets or sets the X coordinate of the second point in the line
        /// </summary>
        public double X2
        {
            get
            {
                // The second endpoint needs at least two points; with fewer, this reads as 0.0.
                if (Points != null && Points.Count >= 2)
                {
                    return Points[1].X;
                }
                return 0.0;
            }
            set
            {
                EnsureLineContainsTwoPoints();
                Points[1] = new Point(value, Points[1].Y);
            }
        }

        /// <summary>
        /// Gets or sets the Y coordinate of the second point in the line
        /// </summary>
        public double Y2
        {
            get
            {
                if (Points != null && Points.Count >= 2)
                {
                    return Points[1].Y;
                }
                return 0.0;
            }
            set
            {
                EnsureLineContainsTwoPoints();
                Points[1] = new Point(Points[1].X, value);
            }
        }

        /// <summary>
        /// Instantiates the view of this map object
        /// </summary>
        /// <returns>The view of this map object</returns>
        public override IMapObjectView CreateView()
        {
            return new LineShapeItem(this);
        }

        /// <summary>
        /// Pads with (0, 0) until there are two points; longer lists are kept as they are. Points
        /// must not be null here, or this throws.
        /// </summary>
        internal void EnsureLineContainsTwoPoints()
        {
            if (Points.Count < 2)
            {
                while (Points.Count < 2)
                {
                    Points.Add(new Point(0.0, 0.0));
                }
            }
        }

        /// <summary>
        /// Serialized data when saving / loading a line.
        /// </summary>
        [XmlRoot("Line")]
        public sealed class LineSerializedData : ShapeSerializedData
        {
            /// <summary>
            /// Default initializer for serialization
            /// </summary>
            public LineSerializedData()
            {
            }

            /// <summary>
            /// Initializes serialized data from a line
            /// </summary>
            /// <param name="line">Line to initialize the serialized data from.</param>
            public LineSerializedData(MOLine line) : base(line)
            {
            }
        }
    }
}
