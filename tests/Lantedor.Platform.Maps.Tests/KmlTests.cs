using System.Collections.Generic;
using System.IO;
using System.Linq;
using Lantedor.Mapping.Interface;
using Lantedor.Platform.Interfaces.LicensePlateManagement;
using Lantedor.Platform.Maps.Kml;
using Lantedor.Platform.Maps.Layers;
using Lantedor.Synergis.Common.Interfaces.XmlBusinessObject;
using Xunit;

namespace Lantedor.Platform.Maps.Tests
{
    public class KmlTests
    {
        [Fact]
        public void ExportedRegionsComeBackFromTheKmlParserAsPolygonsOfTheSamePoints()
        {
            // What the regions designer exports (ExportToKml, then the KML file save of ExecuteKmlExport).
            var region = new Polygon { Name = "Lot A" };
            region.AddRange(new[] { new XmlCoordinate(-73.5, 45.5), new XmlCoordinate(-73.4, 45.5), new XmlCoordinate(-73.4, 45.6) });
            var path = Path.Combine(Path.GetTempPath(), "maps-kml-" + System.Guid.NewGuid() + ".kml");
            using (var file = File.Create(path))
            {
                new IPolygon[] { region }.ExportToKml().Save(file);
            }

            // What the KML layer import does with the file.
            var parser = new KmlFileParser();
            var layers = new List<MapLayer>();
            var polygons = new List<MapPolygon>();
            parser.LayerCreated += (s, e) => layers.Add(e.MapLayer);
            parser.PolygonCreated += (s, e) => polygons.Add(e.MapSymbol);
            Assert.True(parser.ParseAsync(path).GetAwaiter().GetResult());
            File.Delete(path);

            Assert.Single(layers);
            var polygon = Assert.Single(polygons);
            Assert.Equal("Lot A", polygon.Name);
            Assert.Equal(new[] { (45.5, -73.5), (45.5, -73.4), (45.6, -73.4) }, polygon.MapPoints.Select(p => (p.Latitude, p.Longitude)));
        }
    }
}
