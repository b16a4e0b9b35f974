// Stand-in for the host platform's saved map point (Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem.XmlMapPoint).
namespace Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem
{
    public class XmlMapPoint
    {
        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }
}
