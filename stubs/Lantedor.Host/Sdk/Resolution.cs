// Stand-in for the SDK's Resolution (a video size, with its PAL variant).
namespace Lantedor.Sdk
{
    public class Resolution
    {
        public int X { get; set; }
        public int Y { get; set; }
        public int XPal { get; set; }
        public int YPal { get; set; }
    }
}
