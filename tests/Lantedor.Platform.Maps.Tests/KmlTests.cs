/*
 * Round-trips map data through the KML parser: each test writes a KML or KMZ file to the temp
 * folder, collects what the parser builds through its creation events, waits on ParseAsync and
 * checks the collected layers, polygons, lines or symbols. The first test feeds the parser a file
 * written by the regions exporter and the others feed it hand-written markup, so export and import
 * are checked against each other as well as against KML as other tools write it.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Lantedor.Mapping.Interface;
using Lantedor.Platform.Interfaces.LicensePlateManagement;
using Lantedor.Platform.Maps.Kml;
using Lantedor.Platform.Maps.Layers;
using Lantedor.Synergis.Common.Interfaces.XmlBusinessObject;
using Xunit;
using Polygon = Lantedor.Mapping.Interface.Polygon;

// Mono's WindowsBase registers dependency properties in a dictionary that is not thread-safe: the classes run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lantedor.Platform.Maps.Tests
{
    public class KmlTests
    {
        [Fact]
        public void ExportedRegionsComeBackFromTheKmlParserAsPolygonsOfTheSamePoints()
        {
            // What the regions designer exports (ExportToKml, then the KML file save of ExecuteKmlExport).
            var region = new Polygon { Name = "Lot A" };
            // Coordinates go in longitude first, and the parser's points come back as (latitude,
            // longitude), hence the swapped pairs in the last assertion.
            region.AddRange(new[] { new XmlCoordinate(-73.5, 45.5), new XmlCoordinate(-73.4, 45.5), new XmlCoordinate(-73.4, 45.6) });
            var path = Path.Combine(Path.GetTempPath(), "maps-kml-" + System.Guid.NewGuid() + ".kml");
            using (var file = File.Create(path))
            {
                // The using block closes the file before the parser opens the same path.
                new IPolygon[] { region }.ExportToKml().Save(file);
            }

            // What the KML layer import does with the file.
            var parser = new KmlFileParser();
            var layers = new List<MapLayer>();
            var polygons = new List<MapPolygon>();
            parser.LayerCreated += (s, e) => layers.Add(e.MapLayer);
            parser.PolygonCreated += (s, e) => polygons.Add(e.MapSymbol);
            // GetResult blocks until the parse finishes, so every creation event has fired before
            // the lists are checked.
            Assert.True(parser.ParseAsync(path).GetAwaiter().GetResult());
            File.Delete(path);

            Assert.Single(layers);
            var polygon = Assert.Single(polygons);
            Assert.Equal("Lot A", polygon.Name);
            Assert.Equal(new[] { (45.5, -73.5), (45.5, -73.4), (45.6, -73.4) }, polygon.MapPoints.Select(p => (p.Latitude, p.Longitude)));
        }

        [Fact]
        public void APlacemarkBesideAFolderGetsTheDocumentLayerOnceWithItsStyle()
        {
            // A loose placemark before a folder: each comes once, in its own layer, its line style mapped to width and ARGB.
            // (The folder has an icon: Mono's DependencyObject refuses the null icon of a layer without one.)
            var path = Path.Combine(Path.GetTempPath(), "maps-kml-" + System.Guid.NewGuid() + ".kml");
            File.WriteAllText(path, "<kml xmlns='http://www.opengis.net/kml/2.2'><Document><name>Site</name>"
                + "<Style id='red'><IconStyle><Icon><href>pin.png</href></Icon></IconStyle><LineStyle><color>ff0000ff</color><width>3</width></LineStyle></Style>"
                + "<Placemark><name>Fence</name><styleUrl>#red</styleUrl><LineString><coordinates>-73.5,45.5 -73.4,45.6</coordinates></LineString></Placemark>"
                + "<Folder><name>Roads</name><styleUrl>#red</styleUrl><Placemark><name>Main</name><LineString><coordinates>-73.5,45.5 -73.5,45.6</coordinates></LineString></Placemark></Folder>"
                + "</Document></kml>");
            var parser = new KmlFileParser();
            var lines = new List<(string Layer, MapLine Line)>();
            // Only the layer's name is kept with each line, which is all the assertions compare.
            parser.LineCreated += (s, e) => lines.Add((e.MapLayer.Name, e.MapSymbol));
            Assert.True(parser.ParseAsync(path).GetAwaiter().GetResult());
            File.Delete(path);

            // Sorting by layer name keeps the check independent of the order in which the parser
            // raises the two lines: Roads sorts before Site.
            Assert.Equal(new[] { ("Roads", "Main"), ("Site", "Fence") }, lines.Select(l => (l.Layer, l.Line.Name)).OrderBy(l => l.Item1));
            var fence = lines.Single(l => l.Layer == "Site").Line;
            Assert.Equal(3, fence.Width);
            // KML colours are written alpha, blue, green, red, so ff0000ff is opaque with blue at
            // 00 and red at ff, which in ARGB order is FF FF 00 00.
            Assert.Equal(unchecked((int)0xFFFF0000), fence.Color);
        }

        [Fact]
        public void AKmzListingItsDocumentBeforeItsImageGivesThePlacemarkTheStoredImage()
        {
            // doc.kml comes first in the archive, as KMZ tools write it; pin.png comes after it.
            var path = Path.Combine(Path.GetTempPath(), "maps-kmz-" + System.Guid.NewGuid() + ".kmz");
            var image = new byte[] { 0x89, 0x50, 0x4E, 0x47 };
            // Create mode lets only one entry stream be open at a time, so each entry's using
            // block closes it before the next is created, and disposing the archive finishes the
            // zip before the parser reads it.
            using (var zip = new ZipArchive(File.Create(path), ZipArchiveMode.Create))
            {
                using (var writer = new StreamWriter(zip.CreateEntry("doc.kml").Open()))
                {
                    writer.Write("<kml xmlns='http://www.opengis.net/kml/2.2'><Document><Style id='pin'><IconStyle><Icon><href>pin.png</href></Icon></IconStyle></Style>"
                        + "<Placemark><name>Gate</name><description><![CDATA[<img src='pin.png'>]]></description><styleUrl>#pin</styleUrl><Point><coordinates>-73.5,45.5</coordinates></Point></Placemark>"
                        + "</Document></kml>");
                }
                using (var entry = zip.CreateEntry("pin.png").Open())
                {
                    entry.Write(image, 0, image.Length);
                }
            }
            var parser = new KmlFileParser();
            var symbols = new List<MapSymbol>();
            parser.SymbolCreated += (s, e) => symbols.Add(e.MapSymbol);
            Assert.True(parser.ParseAsync(path).GetAwaiter().GetResult());
            File.Delete(path);

            var gate = Assert.Single(symbols);
            // The placemark's icon comes from the stored entry even though that entry follows
            // doc.kml, and the description's relative src is rewritten into a data URI of those
            // same bytes in base64.
            Assert.Equal(image, gate.IconUri.IconEmbedded);
            Assert.Equal("<img src='data:image/png;base64,iVBORw=='>", gate.Description);
        }
    }
}
