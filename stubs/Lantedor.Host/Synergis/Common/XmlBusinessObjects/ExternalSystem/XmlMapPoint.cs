// Stand-in for the host platform's saved map layer configuration (Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem): one point of a KML layer.
namespace Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem
{
    public class XmlMapPoint
    {
        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }
}
