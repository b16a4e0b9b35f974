// Stand-in for the host platform's list of polygons (map regions) and its XML text form.
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Lantedor.Platform.Interfaces.LicensePlateManagement;

namespace Lantedor.Synergis.Common.Interfaces.XmlBusinessObject
{
    public class PolygonCollection : Collection<IPolygon>
    {
        /// <summary>The polygons as XML: one Polygon element (Id, Name) a polygon, one Point element (X, Y) a corner.</summary>
        public string Serialize()
        {
            var root = new XElement("Polygons",
                this.Select(polygon => new XElement("Polygon",
                    new XAttribute("Id", polygon.UniqueId),
                    new XAttribute("Name", polygon.Name ?? string.Empty),
                    polygon.Select(point => new XElement("Point",
                        new XAttribute("X", point.X.ToString("R", CultureInfo.InvariantCulture)),
                        new XAttribute("Y", point.Y.ToString("R", CultureInfo.InvariantCulture)))))));
            return root.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>Replaces the polygons by those of the XML that <see cref="Serialize"/> writes.</summary>
        public void Deserialize(string xml)
        {
            Clear();
            foreach (XElement element in XElement.Parse(xml).Elements("Polygon"))
            {
                var polygon = new Polygon
                {
                    UniqueId = Guid.Parse((string)element.Attribute("Id")),
                    Name = (string)element.Attribute("Name"),
                };
                foreach (XElement point in element.Elements("Point"))
                {
                    polygon.Add(new XmlCoordinate(
                        double.Parse((string)point.Attribute("X"), CultureInfo.InvariantCulture),
                        double.Parse((string)point.Attribute("Y"), CultureInfo.InvariantCulture)));
                }

                Add(polygon);
            }
        }
    }
}
