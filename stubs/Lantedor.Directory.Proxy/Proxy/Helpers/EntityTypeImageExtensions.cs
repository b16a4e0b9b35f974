// Stand-in for the host platform's directory proxy helpers: the icon of an entity type. The product's images are
// not in this tree: no image.
using System.Windows.Media;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Directory.Proxy.Helpers
{
    public static class EntityTypeImageExtensions
    {
        public static ImageSource GetSmallImageSource(this EntityType entityType) => null;
    }
}
