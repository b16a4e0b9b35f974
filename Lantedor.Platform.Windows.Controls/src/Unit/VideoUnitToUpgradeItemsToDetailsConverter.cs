using System;
using System.Collections.Generic;
using Lantedor.Windows.Data.Converters;

namespace Lantedor.Platform.Windows.Controls.Unit
{
    /// <summary>
    /// Converter to show text in entity listview details column based in count.
    /// </summary>
    internal class VideoUnitToUpgradeItemsToDetailsConverter : OneWayValueConverter
    {
        /// <inheritdoc/>
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value yields null, while any other type than List<VideoUnitToUpgradeItem>
            // throws on the cast.
            var list = (List<VideoUnitToUpgradeItem>)value;
            // The address is shown only for a single selection. An empty or multi-item list shows
            // nothing.
            if (list?.Count == 1)
            {
                return list[0].PhysicalAddress;
            }
            return null;
        }
    }
}
