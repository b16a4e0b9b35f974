// Stand-in for the host platform's directory proxy helpers: the icon of an entity type. The product's images are
// not in this tree: no image.
using System.Windows.Media;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Directory.Proxy.Helpers
{
    public static class EntityTypeImageExtensions
    {
        public static ImageSource GetSmallImageSource(this EntityType entityType) => null;

        /// <summary>The icon of the type data's entity type.</summary>
        public static ImageSource GetSmallImageSource(this EntityTypeData entityTypeData, Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy proxy)
            => entityTypeData.Type.GetSmallImageSource();
    }
}
