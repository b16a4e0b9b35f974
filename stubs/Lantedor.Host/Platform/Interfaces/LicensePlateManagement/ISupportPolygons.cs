// Stand-in for the host platform's entity that holds map polygons (e.g. the lots of a parking zone).
using Lantedor.Synergis.Common.Interfaces.XmlBusinessObject;

namespace Lantedor.Platform.Interfaces.LicensePlateManagement
{
    public interface ISupportPolygons
    {
        PolygonCollection Polygons { get; }
    }
}
