// Stand-in for GMap.NET.WindowsPresentation.GMapImageProxy (assembly GMap.NET.WindowsPresentation): turns tile bytes
// into a tile image.
using System.IO;

namespace GMap.NET.WindowsPresentation
{
    public class GMapImageProxy
    {
        public static readonly GMapImageProxy Instance = new GMapImageProxy();

        public PureImage FromArray(byte[] data)
        {
            return new GMapImage { Data = new MemoryStream(data, false) };
        }

        /// <summary>Makes this proxy the one GMap turns tile bytes into images with.</summary>
        public static void Enable()
        {
            GMap.NET.MapProviders.GMapProvider.TileImageProxy = Instance;
        }
    }
}
