using System;
using System.Globalization;
using System.Windows.Data;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Common.Core;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Utils;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Gives the icon of an entity from two values: the entity's guid and the file-cache guid of a custom icon. The
    /// custom icon is shown when the file cache has it (for cameras only when <see cref="ShowCustomCameraIcon"/>),
    /// otherwise the entity's own small icon.
    /// </summary>
    public class MultiEntityToIconConverter : IMultiValueConverter
    {
        /// <summary>
        /// The workspace whose proxy gives the entities and the file cache.
        /// </summary>
        public IWorkspace Workspace { get; private set; }

        /// <summary>
        /// Whether a camera shows its custom icon rather than its own.
        /// </summary>
        public bool ShowCustomCameraIcon { get; set; }

        /// <summary>
        /// Whether the icons are shown in a secondary place (the entity's own icon without its status badge).
        /// </summary>
        public bool IsSecondary { get; set; }

        public void Initialize(IWorkspace workspace)
        {
            Workspace = workspace ?? throw new ArgumentNullException(nameof(workspace));
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var proxy = Workspace?.Proxy;
            if (proxy == null || values == null)
            {
                return null;
            }

            Guid entityGuid = values.Length > 0 && values[0] is Guid entityId ? entityId : Guid.Empty;
            Guid iconGuid = values.Length > 1 && values[1] is Guid iconId ? iconId : Guid.Empty;

            var entity = entityGuid == Guid.Empty ? null : proxy.EntityManager.GetEntity<IBOEntity>(entityGuid);
            bool customAllowed = entity == null || entity.Type != EntityType.Camera || ShowCustomCameraIcon;
            if (iconGuid != Guid.Empty && customAllowed)
            {
                var image = proxy.FileCacheManager.GetFile(iconGuid)?.GetImage();
                if (image != null)
                {
                    return image.ToBitmapSource();
                }
            }

            return entityGuid == Guid.Empty ? null : EntityImage.GetSmallImage(proxy, entityGuid, !IsSecondary);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
