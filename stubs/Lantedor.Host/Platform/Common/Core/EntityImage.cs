// Stand-in for the host platform's entity pictures. The product's images are not in this tree: no image; an entity has no maintenance colour of its own (orange, the default).
using System;
using System.Windows.Media;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.Platform.Common.Core
{
    public static class EntityImage
    {
        public static ImageSource GetSmallImage(IDatastoreProxy proxy, Guid entityGuid, bool showStatus) => null;

        public static ImageSource GetLargeImage(IDatastoreProxy proxy, Guid entityGuid, bool showStatus) => null;

        public static Color GetMaintenanceColor(IDatastoreProxy proxy, Guid entityGuid) => Colors.Orange;

        /// <summary>The built-in icons an entity of that type can take. The product's images are not in this tree: none.</summary>
        public static System.Collections.Generic.IEnumerable<Enum> GetCustomIcons(Lantedor.Synergis.Common.Enumerations.EntityType entityType) => new Enum[0];

        /// <summary>As GetSmallImage with its status shown.</summary>
        public static ImageSource GetSmallImage(IDatastoreProxy proxy, Guid entityGuid) => GetSmallImage(proxy, entityGuid, true);

        /// <summary>As GetLargeImage with its status shown.</summary>
        public static ImageSource GetLargeImage(IDatastoreProxy proxy, Guid entityGuid) => GetLargeImage(proxy, entityGuid, true);

        /// <summary>The large picture of an entity drawn with a custom icon. The product's images are not in this tree: no image.</summary>
        public static ImageSource GetLargeImage(IDatastoreProxy proxy, Guid entityGuid, bool showStatus, bool showMaintenance, Guid customIconId) => null;
    }
}
