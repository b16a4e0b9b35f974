// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface.Utils): a plane segment, its
// crossing with another and its direction.
using System;
using System.Windows;

namespace Lantedor.Mapping.Interface.Utils
{
    public class Segment
    {
        public Segment(Point startPoint, Point endPoint)
        {
            StartPoint = startPoint;
            EndPoint = endPoint;
        }

        public Point StartPoint { get; }

        public Point EndPoint { get; }

        /// <summary>Whether the two segments share a point.</summary>
        public bool Intersects(Segment other)
        {
            var d1 = Cross(other.StartPoint, other.EndPoint, StartPoint);
            var d2 = Cross(other.StartPoint, other.EndPoint, EndPoint);
            var d3 = Cross(StartPoint, EndPoint, other.StartPoint);
            var d4 = Cross(StartPoint, EndPoint, other.EndPoint);
            if (((d1 > 0 && d2 < 0) || (d1 < 0 && d2 > 0)) && ((d3 > 0 && d4 < 0) || (d3 < 0 && d4 > 0)))
            {
                return true;
            }

            return (d1 == 0 && OnSegment(other.StartPoint, other.EndPoint, StartPoint))
                || (d2 == 0 && OnSegment(other.StartPoint, other.EndPoint, EndPoint))
                || (d3 == 0 && OnSegment(StartPoint, EndPoint, other.StartPoint))
                || (d4 == 0 && OnSegment(StartPoint, EndPoint, other.EndPoint));
        }

        /// <summary>The crossing point of the two segments; false (and the origin) when they do not cross or are parallel.</summary>
        public bool GetIntersectionPoint(Segment other, out Point intersection)
        {
            intersection = new Point();
            var r = EndPoint - StartPoint;
            var s = other.EndPoint - other.StartPoint;
            var denominator = r.X * s.Y - r.Y * s.X;
            if (Math.Abs(denominator) < double.Epsilon)
            {
                return false;
            }

            var qp = other.StartPoint - StartPoint;
            var t = (qp.X * s.Y - qp.Y * s.X) / denominator;
            var u = (qp.X * r.Y - qp.Y * r.X) / denominator;
            if (t < 0 || t > 1 || u < 0 || u > 1)
            {
                return false;
            }

            intersection = StartPoint + t * r;
            return true;
        }

        /// <summary>The segment's direction in degrees, clockwise from the upward vertical (screen Y grows downward), -180..180.</summary>
        public double GetRotationFromVerticalAxis()
        {
            return Math.Atan2(EndPoint.X - StartPoint.X, StartPoint.Y - EndPoint.Y) * 180.0 / Math.PI;
        }

        private static double Cross(Point a, Point b, Point c) => (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X);

        private static bool OnSegment(Point a, Point b, Point c) =>
            Math.Min(a.X, b.X) <= c.X && c.X <= Math.Max(a.X, b.X) && Math.Min(a.Y, b.Y) <= c.Y && c.Y <= Math.Max(a.Y, b.Y);
    }
}
