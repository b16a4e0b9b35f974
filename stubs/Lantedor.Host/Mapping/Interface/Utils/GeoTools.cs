// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface.Utils): geodesic and plane geometry
// helpers (distance, bearing, Mercator projection, rotation, point in polygon, segment crossing).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Lantedor.Geometry;

namespace Lantedor.Mapping.Interface.Utils
{
    public static class GeoTools
    {
        private const double EarthRadiusMeters = 6371008.8;

        public static double ToRadian(double degrees) => degrees * Math.PI / 180.0;

        public static double ToDegree(double radians) => radians * 180.0 / Math.PI;

        /// <summary>Great-circle (haversine) distance in meters.</summary>
        public static double GetDistanceInMeters(double latitude1, double longitude1, double latitude2, double longitude2)
        {
            var dLat = ToRadian(latitude2 - latitude1);
            var dLng = ToRadian(longitude2 - longitude1);
            var a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) +
                    Math.Cos(ToRadian(latitude1)) * Math.Cos(ToRadian(latitude2)) * Math.Sin(dLng / 2) * Math.Sin(dLng / 2);
            return EarthRadiusMeters * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }

        /// <summary>Initial bearing from the first point to the second, clockwise from north, 0..360.</summary>
        public static double GetBearingInDegrees(double latitude1, double longitude1, double latitude2, double longitude2)
        {
            var lat1 = ToRadian(latitude1);
            var lat2 = ToRadian(latitude2);
            var dLng = ToRadian(longitude2 - longitude1);
            var y = Math.Sin(dLng) * Math.Cos(lat2);
            var x = Math.Cos(lat1) * Math.Sin(lat2) - Math.Sin(lat1) * Math.Cos(lat2) * Math.Cos(dLng);
            return (ToDegree(Math.Atan2(y, x)) + 360) % 360;
        }

        /// <summary>Spherical Mercator: X is the longitude, Y the projected latitude, both in degrees.</summary>
        public static Point GeographicToLogical(double latitude, double longitude)
        {
            var y = ToDegree(Math.Log(Math.Tan(Math.PI / 4 + ToRadian(latitude) / 2)));
            return new Point(longitude, y);
        }

        /// <summary>Whether the two coordinates are at most that many meters apart.</summary>
        public static bool IsCoordinateInRange(Coordinate coordinate1, Coordinate coordinate2, double maxDistance, IMapEngine mapEngine)
        {
            return GetDistanceInMeters(coordinate1.Latitude, coordinate1.Longitude, coordinate2.Latitude, coordinate2.Longitude) <= maxDistance;
        }

        /// <summary>The point turned around the centre by that many degrees, clockwise on screen.</summary>
        public static Point GetRotatedPoint(Point point, Point center, double angleDegrees)
        {
            var angle = ToRadian(angleDegrees);
            var cos = Math.Cos(angle);
            var sin = Math.Sin(angle);
            var dx = point.X - center.X;
            var dy = point.Y - center.Y;
            return new Point(center.X + dx * cos - dy * sin, center.Y + dx * sin + dy * cos);
        }

        /// <summary>Whether the point lies inside the polygon (even-odd rule).</summary>
        public static bool Intersects(IEnumerable<Point> polygon, Point point)
        {
            var vertices = polygon.ToList();
            var inside = false;
            for (int i = 0, j = vertices.Count - 1; i < vertices.Count; j = i++)
            {
                if ((vertices[i].Y > point.Y) != (vertices[j].Y > point.Y) &&
                    point.X < (vertices[j].X - vertices[i].X) * (point.Y - vertices[i].Y) / (vertices[j].Y - vertices[i].Y) + vertices[i].X)
                {
                    inside = !inside;
                }
            }

            return inside;
        }

        /// <summary>Whether segment p1-p2 crosses segment q1-q2 (touching counts).</summary>
        public static bool IsIntersecting(Point p1, Point p2, Point q1, Point q2)
        {
            return new Segment(p1, p2).Intersects(new Segment(q1, q2));
        }
    }
}
