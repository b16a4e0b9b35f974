/*
 * Turns a Guid into a display name for a map or area. A Guid that resolves to a map is replaced by
 * the map's associated area, whose name is then looked up. A map with no area gets a fixed
 * localized string, and an empty or non-Guid value gives null.
 */
using System;
using Lantedor.Platform.Maps.Helpers;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Windows.Data.Converters;

namespace Lantedor.Platform.Maps.Converters
{
    using WorkspaceConverter = Lantedor.Synergis.Windows.Data.WorkspaceConverter;
    /// <summary>
    /// Used to convert a Map guid or Area guid to its corresponding name.
    /// </summary>
    public sealed class MapIdOrAreaIdToNameConverter : WorkspaceConverter
    {
        /// <summary>
        /// Returns the corresponding name.
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is Guid guid && guid != Guid.Empty)
            {
                var ibomap = Proxy?.EntityManager?.GetEntity<IBOMap>(guid);
                if (ibomap is not null)
                {
                    // From here guid is the area, and it may be Guid.Empty when the map has none.
                    guid = ibomap.AssociatedArea;
                }

                if (guid != Guid.Empty)
                {
                    return MapsHelper.GetEntityName(Proxy, guid);
                }

                // Only a map whose associated area is empty reaches this line.
                return TLanguage.GetString(12212);
            }

            return null;
        }
    }
}
