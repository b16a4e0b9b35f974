// Stand-in for the host platform's polygon (a region drawn on a map) contract (Lantedor.Platform.Interfaces.LicensePlateManagement).
using System;

namespace Lantedor.Platform.Interfaces.LicensePlateManagement
{
    public interface IPolygon : System.Collections.Generic.IEnumerable<Lantedor.Synergis.Common.Interfaces.XmlBusinessObject.XmlCoordinate>
    {
        Guid UniqueId { get; set; }

        /// <summary>The number of points of the polygon.</summary>
        int Count { get; }

        string Name { get; set; }
    }
}
