/*
 * Wraps every polygon, line and symbol of a map layer in a KmlMapObject tagged with the layer's
 * id, name and refreshable flag. The results are ordered polygons first, then lines, then symbols.
 * One overload parses XML layer configuration and skips entries that fail to parse; the other
 * wraps the markers of an already built MapLayer.
 */
using System.Collections.Generic;
using System.Linq;
using Lantedor.Platform.Maps.Layers;
using Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem;

namespace Lantedor.Platform.Maps.Kml
{
    public static class KmlHelper
    {
        public static IList<KmlMapObject> GetKmlLayerObjects(XmlMapLayerConfiguration layer)
        {
            var mapObjects = new List<KmlMapObject>();
            var layerName = layer.Name;
            var layerId = layer.Id;

            foreach (var xmlPolygon in layer.MapPolygons)
            {
                var polygon = MapPolygon.FromXml(xmlPolygon);
                // Entries that FromXml turns into null are skipped. For example, three XML
                // polygons with one unparsable entry yield two objects.
                if (polygon == null)
                {
                    continue;
                }
                mapObjects.Add(new KmlMapObject(polygon, layerId, layerName, layer.IsRefreshable));
            }

            foreach (var xmlLine in layer.MapLines)
            {
                var line = MapLine.FromXml(xmlLine);
                if (line == null)
                {
                    continue;
                }
                mapObjects.Add(new KmlMapObject(line, layerId, layerName, layer.IsRefreshable));
            }

            foreach (var xmlSymbol in layer.MapSymbols)
            {
                var symbol = MapSymbol.FromXml(xmlSymbol);
                if (symbol == null)
                {
                    continue;
                }
                mapObjects.Add(new KmlMapObject(symbol, layerId, layerName, layer.IsRefreshable));
            }
            return mapObjects;
        }

        public static IList<KmlMapObject> GetKmlLayerObjects(MapLayer layer)
        {
            var layerId = layer.Id;
            var layerName = layer.Name;
            // No null filtering happens here; every marker in the layer's collections is wrapped.
            var mapObjects = layer.MapPolygons.Select(mapPolygon => new KmlMapObject(mapPolygon, layerId, layerName, layer.IsRefreshable)).ToList();
            mapObjects.AddRange(layer.MapLines.Select(mapLine => new KmlMapObject(mapLine, layerId, layerName, layer.IsRefreshable)));
            mapObjects.AddRange(layer.MapSymbols.Select(mapSymbol => new KmlMapObject(mapSymbol, layerId, layerName, layer.IsRefreshable)));
            return mapObjects;
        }
    }
}
