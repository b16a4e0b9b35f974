// Stand-in for the host platform's saved map layer configuration (Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem): an icon of a KML layer or symbol, by address or embedded.
namespace Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem
{
    public class XmlMapIcon
    {
        public bool IsUri { get; set; } = true;

        public string IconUri { get; set; } = string.Empty;

        public byte[] IconEmbedded { get; set; }

        public double HotSpotX { get; set; }

        public HotSpotUnits HotSpotXUnits { get; set; }

        public double HotSpotY { get; set; }

        public HotSpotUnits HotSpotYUnits { get; set; }

        public double Scale { get; set; } = 1;
    }
}
