// Stand-in for the host platform's image resources. The images are not in this tree, so none can be given: null.
using System.Drawing;
using Lantedor.Sentinel.Common.Enumerations.Images;

namespace Lantedor.Sentinel.Resources
{
    public static class ImageProvider
    {
        public static Image GetImage(SmallImage image) => null;

        public static Image GetImage(MediumImage image) => null;

        public static Image GetImage(LargeImage image) => null;
    }
}
