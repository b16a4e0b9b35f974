// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface): a polygon of coordinates, with its own id.
using System;
using System.Collections.Generic;
using Lantedor.Platform.Interfaces.LicensePlateManagement;
using Lantedor.Synergis.Common.Interfaces.XmlBusinessObject;

namespace Lantedor.Mapping.Interface
{
    public class Polygon : List<XmlCoordinate>, IPolygon
    {
        public Guid UniqueId { get; set; } = Guid.NewGuid();

        public string Name { get; set; }

        public int Capacity { get; set; }

        public IPolygonCollection Owner { get; set; }

        /// <summary>The key of the polygon in an audited list: its id.</summary>
        string Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IAuditableListItem.Key => UniqueId.ToString();
    }
}
