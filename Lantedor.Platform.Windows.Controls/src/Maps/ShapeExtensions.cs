/*
 * Converts WPF shapes drawn on a map into map polygons by passing their pixel positions through an
 * IMapEngine, and finds an adorner of an exact type on a shape. The rectangle overload reads its
 * position from the Canvas, while the polygon overload walks its point list. Both return null as
 * soon as any point fails to convert, so callers get either a complete polygon or nothing.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using Lantedor.Mapping.Interface;
using Lantedor.Synergis.Common.Interfaces.XmlBusinessObject;

namespace Lantedor.Platform.Windows.Controls.Maps
{
    using Polygon = Lantedor.Mapping.Interface.Polygon;

    public static class ShapeExtensions
    {
        /// <summary>
        /// Searches the adorner layer found above visual for adorners attached to shape, returning
        /// null when visual is null, no layer exists or nothing matches.
        /// </summary>
        public static T GetAdorner<T>(this System.Windows.Shapes.Shape shape, System.Windows.Media.Visual visual)
            where T : Adorner
        {
            if (visual == null)
            {
                return null;
            }

            AdornerLayer adornerLayer;

            if ((adornerLayer = AdornerLayer.GetAdornerLayer(visual)) != null)
            {
                Adorner[] adorners = adornerLayer.GetAdorners(shape);

                if (adorners != null)
                {
                    foreach (Adorner adorner in adorners)
                    {
                        // The type check is exact, so an adorner of a subclass of T is skipped,
                        // and the first match wins.
                        if (adorner.GetType() == typeof(T))
                        {
                            return adorner as T;
                        }
                    }
                }
            }

            return null;
        }

        public static Polygon ToPolygon(this System.Windows.Shapes.Rectangle shape, IMapEngine mapEngine)
        {
            // Canvas.GetLeft and GetTop return NaN when the attached properties are unset.
            var left = System.Windows.Controls.Canvas.GetLeft(shape);
            var top = System.Windows.Controls.Canvas.GetTop(shape);

            var topLeft = mapEngine.PixelToCoordinate(new Point(left, top));
            var topRight = mapEngine.PixelToCoordinate(new Point(left + shape.Width, top));
            var bottomLeft = mapEngine.PixelToCoordinate(new Point(left, top + shape.Height));
            var bottomRight = mapEngine.PixelToCoordinate(new Point(left + shape.Width, top + shape.Height));

            if (topLeft == null || topRight == null || bottomLeft == null || bottomRight == null)
            {
                return null;
            }

            // Corners go top-left, top-right, bottom-right, bottom-left so the edges trace the
            // outline without crossing; left 10, top 20, Width 30, Height 40 gives pixels (10,20),
            // (40,20), (40,60), (10,60).
            var poly = new Polygon
            {
                new XmlCoordinate(topLeft.Longitude, topLeft.Latitude),
                new XmlCoordinate(topRight.Longitude, topRight.Latitude),
                new XmlCoordinate(bottomRight.Longitude, bottomRight.Latitude),
                new XmlCoordinate(bottomLeft.Longitude, bottomLeft.Latitude)
            };

            return poly;
        }

        public static Polygon ToPolygon(this System.Windows.Shapes.Polygon shape, IMapEngine mapEngine, Guid? polygonGuid = null)
        {
            var poly = new Polygon();

            foreach (Point point in shape.Points)
            {
                // As in the rectangle overload, a point the engine cannot convert gives null.
                var coordinate = mapEngine.PixelToCoordinate(point);
                if (coordinate == null)
                {
                    return null;
                }
                poly.Add(new XmlCoordinate(coordinate.Longitude, coordinate.Latitude));
            }

            // Without a guid, UniqueId keeps whatever value the Polygon constructor gave it.
            if (polygonGuid != null)
            {
                poly.UniqueId = polygonGuid.Value;
            }

            return poly;
        }
    }
}
