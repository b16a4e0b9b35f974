using System;
using System.Windows;
using Lantedor.Platform.Common.Core;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Windows.Data.Converters;
using Lantedor.Threading.Tasks;

namespace Lantedor.Platform.Maps.Converters
{
    using Images = Lantedor.Sentinel.Common.Enumerations.Images;
    using WorkspaceConverter = Lantedor.Synergis.Windows.Data.WorkspaceConverter;
    /// <summary>
    /// Used to convert a Map guid or Area guid to its corresponding image.
    /// </summary>
    public sealed class MapIdOrAreaIdToImageConverter : WorkspaceConverter
    {
        /// <summary>
        /// Returns the corresponding image.
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Non-Guid values and Guid.Empty give null, so the binding shows no image.
            if (value is Guid guid && guid != Guid.Empty)
            {
                // A map Guid is replaced by its associated area. Any other Guid is used directly
                // as the entity to picture.
                var ibomap = Proxy?.EntityManager?.GetEntity<IBOMap>(guid);
                if (ibomap is not null)
                {
                    guid = ibomap.AssociatedArea;
                }

                // Empty here only when the value was a map with no associated area.
                if (guid != Guid.Empty)
                {
                    return EntityImage.GetSmallImage(Proxy, guid, true);
                }

                // The map has no associated Area so we return the new map image.
                return ImageProvider.GetImageSource(Images.SmallImage.MapsNew);
            }

            return null;
        }
    }
}
