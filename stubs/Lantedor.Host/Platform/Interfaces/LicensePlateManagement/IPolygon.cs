// Stand-in for the host platform's polygon (a region drawn on a map) contract (Lantedor.Platform.Interfaces.LicensePlateManagement).
using System;

namespace Lantedor.Platform.Interfaces.LicensePlateManagement
{
    public interface IPolygon : System.Collections.Generic.IEnumerable<Lantedor.Synergis.Common.Interfaces.XmlBusinessObject.XmlCoordinate>, Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IAuditableListItem
    {
        Guid UniqueId { get; set; }

        /// <summary>The number of points of the polygon.</summary>
        int Count { get; }

        string Name { get; set; }

        /// <summary>How many vehicles the region holds.</summary>
        int Capacity { get; set; }

        /// <summary>The collection the polygon belongs to, or null.</summary>
        IPolygonCollection Owner { get; set; }
    }
}
