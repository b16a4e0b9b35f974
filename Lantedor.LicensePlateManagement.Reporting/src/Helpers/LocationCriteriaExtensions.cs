using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Lantedor.LicensePlateManagement.DataSet.ReportQuery.ReportQueryFilters;
using Lantedor.Mapping.Wkt;
using Lantedor.Platform.Interfaces.LicensePlateManagement;
using Lantedor.Platform.Maps.Filters;
using Lantedor.Synergis.Common.Interfaces.XmlBusinessObject;
using Polygon = Lantedor.Mapping.Wkt.Polygon;

namespace Lantedor.Synergis.Reporting.AutoVu.Helpers
{
    /// <summary>
    /// Turns the regions of a location filter (map polygons) into AutoVu polygons and into the location condition of a
    /// report query.
    /// </summary>
    public static class LocationCriteriaExtensions
    {
        /// <summary>
        /// Converts map polygons into AutoVu polygons, each corner of the exterior ring becoming a coordinate (X the
        /// longitude, Y the latitude); holes are left out.
        /// </summary>
        /// <returns>Item1: the converted polygons; Item2: the map polygons that could not be converted (a corner without
        /// coordinates, or fewer than three corners).</returns>
        public static Tuple<Collection<IPolygon>, Collection<Polygon>> ConvertMappingPolygonsToAutoVuPolygons(this IList<Polygon> polygons)
        {
            var converted = new Collection<IPolygon>();
            var rejected = new Collection<Polygon>();
            foreach (var polygon in polygons ?? Enumerable.Empty<Polygon>())
            {
                var points = polygon?.ExteriorRing?.Points;
                if (points == null || points.Count < 3 || points.Any(p => !p.X.HasValue || !p.Y.HasValue))
                {
                    rejected.Add(polygon);
                    continue;
                }

                var autoVuPolygon = new Lantedor.Synergis.Common.Interfaces.XmlBusinessObject.Polygon();
                foreach (var point in points)
                {
                    autoVuPolygon.Add(new XmlCoordinate(point.X.Value, point.Y.Value));
                }

                converted.Add(autoVuPolygon);
            }

            return Tuple.Create(converted, rejected);
        }

        /// <summary>
        /// Adds to the query filters the condition that the reads or hits lie in one of the regions of
        /// <paramref name="location"/>; nothing is added when it has no region that converts.
        /// </summary>
        public static void AppendLocationFilter(this List<IReportQueryFilter> filters, LocationCriteria location, ExpressionType expressionType = default, FieldRangeType operatorType = default, Guid id = default)
        {
            var regions = new PolygonCollection();
            foreach (var polygon in ConvertMappingPolygonsToAutoVuPolygons(location?.Regions).Item1)
            {
                regions.Add(polygon);
            }

            if (regions.Count == 0)
            {
                return;
            }

            filters.Add(new PositionReportQueryFilter
            {
                Name = PositionFilter.IncludesInTheRegion,
                Value = regions,
                ExpressionType = expressionType,
                OperatorType = operatorType,
                Id = id,
                Children = new List<IReportQueryFilter>(),
            });
        }
    }
}
