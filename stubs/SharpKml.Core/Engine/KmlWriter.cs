// Part of the SharpKml.Core stand-in (package not served): writes the KML DOM as OGC KML 2.2 with System.Xml.
using System.Globalization;
using System.Linq;
using System.Xml;
using SharpKml.Base;
using SharpKml.Dom;

namespace SharpKml.Engine
{
    internal sealed class KmlWriter
    {
        private const string Namespace = "http://www.opengis.net/kml/2.2";
        private readonly XmlWriter m_writer;

        public KmlWriter(XmlWriter writer)
        {
            m_writer = writer;
        }

        public void Write(Element element)
        {
            switch (element)
            {
                case Kml kml:
                    Start("kml", kml);
                    if (kml.Feature != null)
                    {
                        Write(kml.Feature);
                    }

                    break;
                case Container container:
                    Start(container is Document ? "Document" : "Folder", container);
                    WriteFeature(container);
                    foreach (var feature in container.Features)
                    {
                        Write(feature);
                    }

                    break;
                case Placemark placemark:
                    Start("Placemark", placemark);
                    WriteFeature(placemark);
                    if (placemark.Geometry != null)
                    {
                        Write(placemark.Geometry);
                    }

                    break;
                case NetworkLink networkLink:
                    Start("NetworkLink", networkLink);
                    WriteFeature(networkLink);
                    if (networkLink.Link != null)
                    {
                        Start("Link", networkLink.Link);
                        Text("href", networkLink.Link.Href?.OriginalString);
                        Text("refreshInterval", Format(networkLink.Link.RefreshInterval));
                        m_writer.WriteEndElement();
                    }

                    break;
                case Point point:
                    Start("Point", point);
                    Text("coordinates", point.Coordinate == null ? null : Format(point.Coordinate));
                    break;
                case LineString line:
                    Start("LineString", line);
                    Text("coordinates", Format(line.Coordinates));
                    break;
                case LinearRing ring:
                    Start("LinearRing", ring);
                    Text("coordinates", Format(ring.Coordinates));
                    break;
                case Polygon polygon:
                    Start("Polygon", polygon);
                    if (polygon.OuterBoundary?.LinearRing != null)
                    {
                        m_writer.WriteStartElement("outerBoundaryIs", Namespace);
                        Write(polygon.OuterBoundary.LinearRing);
                        m_writer.WriteEndElement();
                    }

                    foreach (var inner in polygon.InnerBoundary.Where(b => b.LinearRing != null))
                    {
                        m_writer.WriteStartElement("innerBoundaryIs", Namespace);
                        Write(inner.LinearRing);
                        m_writer.WriteEndElement();
                    }

                    break;
                case MultipleGeometry multiple:
                    Start("MultiGeometry", multiple);
                    foreach (var geometry in multiple.Geometry)
                    {
                        Write(geometry);
                    }

                    break;
                case Style style:
                    Start("Style", style);
                    WriteStyle(style);
                    break;
                case StyleMapCollection styleMap:
                    Start("StyleMap", styleMap);
                    foreach (var pair in styleMap.Pairs)
                    {
                        m_writer.WriteStartElement("Pair", Namespace);
                        Text("key", pair.Key == StyleState.Highlight ? "highlight" : "normal");
                        Text("styleUrl", pair.Value.OriginalString);
                        m_writer.WriteEndElement();
                    }

                    break;
                // Any other element type is skipped along with everything under it, and no end tag
                // is written for it; SharpKml's own serializer writes every element of the DOM.
                default:
                    return;
            }

            m_writer.WriteEndElement();
        }

        private void Start(string name, Element element)
        {
            m_writer.WriteStartElement(name, Namespace);
            if (element.Id != null)
            {
                m_writer.WriteAttributeString("id", element.Id);
            }
        }

        /// <summary>
        /// Only the name, description and styleUrl are written before the inline styles, so any
        /// other property a feature holds is left out of the output, unlike SharpKml, which
        /// serializes every property that is set.
        /// </summary>
        private void WriteFeature(Feature feature)
        {
            Text("name", feature.Name);
            Text("description", feature.Description?.Text);
            Text("styleUrl", feature.StyleUrl?.OriginalString);
            foreach (var style in feature.Styles)
            {
                Write(style);
            }
        }

        private void WriteStyle(Style style)
        {
            if (style.Icon != null)
            {
                m_writer.WriteStartElement("IconStyle", Namespace);
                Text("scale", Format(style.Icon.Scale));
                if (style.Icon.Icon?.Href != null)
                {
                    m_writer.WriteStartElement("Icon", Namespace);
                    Text("href", style.Icon.Icon.Href.OriginalString);
                    m_writer.WriteEndElement();
                }

                if (style.Icon.Hotspot != null)
                {
                    m_writer.WriteStartElement("hotSpot", Namespace);
                    Attribute("x", Format(style.Icon.Hotspot.X));
                    Attribute("y", Format(style.Icon.Hotspot.Y));
                    Attribute("xunits", Format(style.Icon.Hotspot.XUnits));
                    Attribute("yunits", Format(style.Icon.Hotspot.YUnits));
                    m_writer.WriteEndElement();
                }

                m_writer.WriteEndElement();
            }

            if (style.Line != null)
            {
                m_writer.WriteStartElement("LineStyle", Namespace);
                Text("color", style.Line.Color?.ToString());
                Text("width", Format(style.Line.Width));
                m_writer.WriteEndElement();
            }

            if (style.Polygon != null)
            {
                m_writer.WriteStartElement("PolyStyle", Namespace);
                Text("color", style.Polygon.Color?.ToString());
                m_writer.WriteEndElement();
            }
        }

        private void Text(string name, string value)
        {
            if (value != null)
            {
                m_writer.WriteElementString(name, Namespace, value);
            }
        }

        private void Attribute(string name, string value)
        {
            if (value != null)
            {
                m_writer.WriteAttributeString(name, value);
            }
        }

        private static string Format(double? value) => value?.ToString("R", CultureInfo.InvariantCulture);

        private static string Format(Unit? unit) => unit == null ? null : unit == Unit.Fraction ? "fraction" : unit == Unit.InsetPixel ? "insetPixels" : "pixels";

        private static string Format(Vector vector)
        {
            var text = Format(vector.Longitude) + "," + Format(vector.Latitude);
            return vector.Altitude == null ? text : text + "," + Format(vector.Altitude);
        }

        private static string Format(CoordinateCollection coordinates) => coordinates == null ? null : string.Join(" ", coordinates.Select(Format));
    }
}
