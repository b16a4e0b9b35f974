// Stand-in for SharpKml.Dom.Parser (SharpKml.Core package, not served): reads KML text into the DOM with System.Xml.
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using SharpKml.Base;

namespace SharpKml.Dom
{
    public sealed class Parser
    {
        private int m_nextId;

        public Element Root { get; private set; }

        public void ParseString(string xml, bool addMissingIds)
        {
            m_nextId = 0;
            var document = XDocument.Parse(xml);
            Root = ReadElement(document.Root, addMissingIds);
        }

        private Element ReadElement(XElement node, bool addMissingIds)
        {
            Element element;
            switch (node.Name.LocalName)
            {
                case "kml":
                    element = new Kml { Feature = node.Elements().Select(e => ReadElement(e, addMissingIds)).OfType<Feature>().FirstOrDefault() };
                    break;
                case "Document":
                case "Folder":
                    Container container = node.Name.LocalName == "Document" ? (Container)new Document() : new Folder();
                    ReadFeature(container, node, addMissingIds);
                    foreach (var feature in node.Elements().Where(e => e.Name.LocalName != "Style" && e.Name.LocalName != "StyleMap").Select(e => ReadElement(e, addMissingIds)).OfType<Feature>())
                    {
                        container.AddFeature(feature);
                    }

                    element = container;
                    break;
                case "Placemark":
                    var placemark = new Placemark();
                    ReadFeature(placemark, node, addMissingIds);
                    placemark.Geometry = node.Elements().Select(e => ReadElement(e, addMissingIds)).OfType<Geometry>().FirstOrDefault();
                    element = placemark;
                    break;
                case "NetworkLink":
                    var networkLink = new NetworkLink();
                    ReadFeature(networkLink, node, addMissingIds);
                    var linkNode = Child(node, "Link") ?? Child(node, "Url");
                    if (linkNode != null)
                    {
                        networkLink.Link = new Link
                        {
                            Href = ReadUri(Text(linkNode, "href")),
                            RefreshInterval = ReadDouble(Text(linkNode, "refreshInterval"))
                        };
                    }

                    element = networkLink;
                    break;
                case "Point":
                    element = new Point { Coordinate = ReadCoordinates(Text(node, "coordinates")).FirstOrDefault() };
                    break;
                case "LineString":
                    element = new LineString { Coordinates = ReadCoordinates(Text(node, "coordinates")) };
                    break;
                case "LinearRing":
                    element = new LinearRing { Coordinates = ReadCoordinates(Text(node, "coordinates")) };
                    break;
                case "Polygon":
                    var polygon = new Polygon();
                    var outer = Child(node, "outerBoundaryIs");
                    if (outer != null)
                    {
                        polygon.OuterBoundary = new OuterBoundary { LinearRing = ReadRing(outer, addMissingIds) };
                    }

                    foreach (var inner in node.Elements().Where(e => e.Name.LocalName == "innerBoundaryIs"))
                    {
                        polygon.AddInnerBoundary(new InnerBoundary { LinearRing = ReadRing(inner, addMissingIds) });
                    }

                    element = polygon;
                    break;
                case "MultiGeometry":
                    var multiple = new MultipleGeometry();
                    foreach (var geometry in node.Elements().Select(e => ReadElement(e, addMissingIds)).OfType<Geometry>())
                    {
                        multiple.AddGeometry(geometry);
                    }

                    element = multiple;
                    break;
                case "Style":
                    element = ReadStyle(node);
                    break;
                case "StyleMap":
                    var styleMap = new StyleMapCollection();
                    foreach (var pair in node.Elements().Where(e => e.Name.LocalName == "Pair"))
                    {
                        var key = Text(pair, "key");
                        var state = string.Equals(key, "highlight", StringComparison.OrdinalIgnoreCase) ? StyleState.Highlight : StyleState.Normal;
                        var url = ReadUri(Text(pair, "styleUrl"));
                        if (url != null)
                        {
                            styleMap.Pairs[state] = url;
                        }
                    }

                    element = styleMap;
                    break;
                // Any element not named in this switch is dropped as null, whatever its namespace;
                // SharpKml's parser builds every KML element and keeps unknown ones as
                // UnknownElement.
                default:
                    return null;
            }

            element.Id = (string)node.Attribute("id");
            if (element.Id == null && addMissingIds)
            {
                element.Id = "ID_" + (++m_nextId).ToString("00000", CultureInfo.InvariantCulture);
            }

            return element;
        }

        private LinearRing ReadRing(XElement boundary, bool addMissingIds)
        {
            var ring = Child(boundary, "LinearRing");
            return ring == null ? null : (LinearRing)ReadElement(ring, addMissingIds);
        }

        /// <summary>
        /// Reads only name, description, styleUrl and inline styles; SharpKml also reads the other
        /// Feature children, such as visibility, open, Snippet and ExtendedData, which are lost
        /// here.
        /// </summary>
        private void ReadFeature(Feature feature, XElement node, bool addMissingIds)
        {
            feature.Name = Text(node, "name");
            var description = Text(node, "description");
            if (description != null)
            {
                feature.Description = new Description { Text = description };
            }

            feature.StyleUrl = ReadUri(Text(node, "styleUrl"));
            foreach (var style in node.Elements().Where(e => e.Name.LocalName == "Style" || e.Name.LocalName == "StyleMap"))
            {
                feature.AddStyle((StyleSelector)ReadElement(style, addMissingIds));
            }
        }

        /// <summary>
        /// Reads only IconStyle scale, href and hotSpot, LineStyle color and width, and PolyStyle
        /// color; SharpKml also reads LabelStyle, BalloonStyle, ListStyle and the other fields,
        /// such as colorMode and heading.
        /// </summary>
        private static Style ReadStyle(XElement node)
        {
            var style = new Style();
            var icon = Child(node, "IconStyle");
            if (icon != null)
            {
                style.Icon = new IconStyle { Scale = ReadDouble(Text(icon, "scale")) };
                var iconNode = Child(icon, "Icon");
                var href = iconNode == null ? null : ReadUri(Text(iconNode, "href"));
                if (href != null)
                {
                    style.Icon.Icon = new IconLink(href);
                }

                var hotspot = Child(icon, "hotSpot");
                if (hotspot != null)
                {
                    style.Icon.Hotspot = new Hotspot
                    {
                        X = ReadDouble((string)hotspot.Attribute("x")),
                        Y = ReadDouble((string)hotspot.Attribute("y")),
                        XUnits = ReadUnit((string)hotspot.Attribute("xunits")),
                        YUnits = ReadUnit((string)hotspot.Attribute("yunits"))
                    };
                }
            }

            var line = Child(node, "LineStyle");
            if (line != null)
            {
                style.Line = new LineStyle { Color = ReadColor(Text(line, "color")), Width = ReadDouble(Text(line, "width")) };
            }

            var poly = Child(node, "PolyStyle");
            if (poly != null)
            {
                style.Polygon = new PolygonStyle { Color = ReadColor(Text(poly, "color")) };
            }

            return style;
        }

        private static XElement Child(XElement node, string name) => node.Elements().FirstOrDefault(e => e.Name.LocalName == name);

        private static string Text(XElement node, string name) => Child(node, name)?.Value;

        private static Uri ReadUri(string text) => string.IsNullOrWhiteSpace(text) ? null : new Uri(text.Trim(), UriKind.RelativeOrAbsolute);

        private static double? ReadDouble(string text) => double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : (double?)null;

        private static Color32? ReadColor(string text) => string.IsNullOrWhiteSpace(text) ? (Color32?)null : Color32.Parse(text);

        private static Unit? ReadUnit(string text)
        {
            switch (text)
            {
                case "fraction": return Unit.Fraction;
                case "pixels": return Unit.Pixel;
                case "insetPixels": return Unit.InsetPixel;
                default: return null;
            }
        }

        private static CoordinateCollection ReadCoordinates(string text)
        {
            var coordinates = new CoordinateCollection();
            if (text == null)
            {
                return coordinates;
            }

            foreach (var tuple in text.Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = tuple.Split(',');
                var longitude = double.Parse(parts[0], CultureInfo.InvariantCulture);
                var latitude = double.Parse(parts[1], CultureInfo.InvariantCulture);
                coordinates.Add(parts.Length > 2
                    ? new Vector(latitude, longitude, double.Parse(parts[2], CultureInfo.InvariantCulture))
                    : new Vector(latitude, longitude));
            }

            return coordinates;
        }
    }
}
