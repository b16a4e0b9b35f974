// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface): the notice that a region of the map was added, changed, removed or selected.
using System;
using Lantedor.Platform.Interfaces.LicensePlateManagement;

namespace Lantedor.Mapping.Interface
{
    public class RegionsEventArgs : EventArgs
    {
        public RegionsEventArgs(IPolygon polygon)
        {
            Polygon = polygon;
        }

        public IPolygon Polygon { get; }
    }
}
