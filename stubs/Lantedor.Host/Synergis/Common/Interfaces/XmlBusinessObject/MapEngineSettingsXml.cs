// Stand-in for the host platform's map settings of the licence plate management settings (Lantedor.Synergis.Common.Interfaces.XmlBusinessObject): where maps open.
namespace Lantedor.Synergis.Common.Interfaces.XmlBusinessObject
{
    public class MapEngineSettingsXml
    {
        public double InitialLatitude { get; set; }

        public double InitialLongitude { get; set; }
    }
}
