// Stand-in for the host platform's saved map icon (Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem.XmlMapIcon).
namespace Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem
{
    public class XmlMapIcon
    {
        public bool IsUri { get; set; }

        public string IconUri { get; set; }

        public byte[] IconEmbedded { get; set; }

        public double HotSpotX { get; set; }

        public HotSpotUnits HotSpotXUnits { get; set; }

        public double HotSpotY { get; set; }

        public HotSpotUnits HotSpotYUnits { get; set; }

        public double Scale { get; set; }
    }
}
