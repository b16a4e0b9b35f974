// Stand-in for the host platform's map engine library (Lantedor.Mapping.Wkt): well-known text (POINT, LINESTRING, POLYGON, MULTIPOLYGON).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Lantedor.Mapping.Wkt.Serialization
{
    public class WktSerializer : IGeometrySerializer
    {
        public string Serialize(Geometry geometry)
        {
            switch (geometry)
            {
                case null:
                    return null;
                case Point point:
                    return "POINT (" + Format(point) + ")";
                case Polygon polygon:
                    return "POLYGON " + Format(polygon);
                case MultiPolygon multiPolygon:
                    return "MULTIPOLYGON (" + string.Join(", ", multiPolygon.Geometries.Select(Format)) + ")";
                case LineString line:
                    return "LINESTRING " + Format(line);
                default:
                    throw new NotSupportedException(geometry.GetType().Name);
            }
        }

        public Geometry Deserialize(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }

            var open = text.IndexOf('(');
            if (open < 0)
            {
                throw new FormatException("Not a WKT geometry: " + text);
            }

            var tag = text.Substring(0, open).Trim().ToUpperInvariant();
            var body = text.Substring(open);
            switch (tag)
            {
                case "POINT":
                    return ReadPoints(Inner(body)).Single();
                case "LINESTRING":
                    return new LineString(ReadPoints(Inner(body)));
                case "POLYGON":
                    return ReadPolygon(body);
                case "MULTIPOLYGON":
                    return new MultiPolygon(Split(Inner(body)).Select(ReadPolygon));
                default:
                    throw new NotSupportedException(tag);
            }
        }

        private static Polygon ReadPolygon(string body)
        {
            var rings = Split(Inner(body)).Select(r => new LinearRing(ReadPoints(Inner(r)))).ToList();
            return new Polygon(rings[0], rings.Skip(1));
        }

        private static string Inner(string body)
        {
            var trimmed = body.Trim();
            if (!trimmed.StartsWith("(", StringComparison.Ordinal) || !trimmed.EndsWith(")", StringComparison.Ordinal))
            {
                throw new FormatException("Unbalanced WKT: " + body);
            }

            return trimmed.Substring(1, trimmed.Length - 2);
        }

        /// <summary>Splits "(a), (b)" at the commas of depth zero.</summary>
        private static IEnumerable<string> Split(string text)
        {
            var depth = 0;
            var start = 0;
            for (var i = 0; i < text.Length; i++)
            {
                if (text[i] == '(') depth++;
                else if (text[i] == ')') depth--;
                else if (text[i] == ',' && depth == 0)
                {
                    yield return text.Substring(start, i - start);
                    start = i + 1;
                }
            }

            yield return text.Substring(start);
        }

        private static IEnumerable<Point> ReadPoints(string text)
        {
            return text.Split(',').Select(p => p.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                .Select(xy => new Point(double.Parse(xy[0], CultureInfo.InvariantCulture), double.Parse(xy[1], CultureInfo.InvariantCulture)))
                .ToList();
        }

        private static string Format(Point point) =>
            point.X.GetValueOrDefault().ToString("R", CultureInfo.InvariantCulture) + " " + point.Y.GetValueOrDefault().ToString("R", CultureInfo.InvariantCulture);

        private static string Format(LineString line) => "(" + string.Join(", ", line.Points.Select(Format)) + ")";

        private static string Format(Polygon polygon) => "(" + string.Join(", ", new[] { polygon.ExteriorRing }.Concat(polygon.InteriorRings).Select(Format)) + ")";
    }
}
