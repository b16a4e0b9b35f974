using System;
using System.Windows;
using Lantedor.Mapping.Interface;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.MapObjects;
using System.Windows.Controls;
using Lantedor.Platform.Configuration;
using System.Windows.Shapes;
using System.Windows.Media;

namespace Lantedor.Platform.Maps.Items
{
    /// <summary>
    /// This class represents rectangle items in the map.
    /// </summary>
    public class RectangleShapeItem : ShapeItem
    {
        public override bool ShowNotificationOnMouseOver => true;

        /// <summary>
        /// Gets the type of the object.
        /// </summary>
        public override Guid Type => EntityTypeId.Rectangle;

        public RectangleShapeItem()
            : base(null, new Rectangle())
        { }

        /// <summary>
        /// Wraps an existing stored rectangle so it can be drawn and edited again.
        /// </summary>
        public RectangleShapeItem(MORectangle rectangle)
            : base(rectangle, new Rectangle())
        {
        }

        /// <summary>
        /// Sets the position.
        /// </summary>
        /// <param name="mapEngine">The map engine.</param>
        /// <param name="points">Figure's points</param>
        public override void SetPosition(IMapEngine mapEngine, PointCollection points)
        {
            if (mapEngine == null)
            {
                return;
            }

            base.SetPosition(mapEngine, points);
            // The stored points are recomputed after the base has updated the rectangle, so they
            // follow its new position and size.
            Points = GetPoints(true);
        }

        protected override IMapObject CreateMapObject()
        {
            // Saved as a rectangle map object; the base fills in the position data.
            return new MORectangle();
        }
    }
}
