// Stand-in for the host platform's serializable polygon (a region drawn on a map): its corners in order.
using System;
using System.Collections.ObjectModel;
using Lantedor.Platform.Interfaces.LicensePlateManagement;

namespace Lantedor.Synergis.Common.Interfaces.XmlBusinessObject
{
    public class Polygon : Collection<XmlCoordinate>, IPolygon
    {
        public Guid UniqueId { get; set; } = Guid.NewGuid();

        public string Name { get; set; }

        public int Capacity { get; set; }

        public IPolygonCollection Owner { get; set; }

        /// <summary>The polygon's key in an audited list: its unique id.</summary>
        public string Key => UniqueId.ToString();
    }
}
