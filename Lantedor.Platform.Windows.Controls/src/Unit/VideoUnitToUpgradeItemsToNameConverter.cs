/*
 * Produces the name column text for a selection of video units. An empty or null list gives an
 * empty string, and a single item gives its name or "--" when the name is blank. Several items
 * give the count followed by the localized label, so three items show "3 " and then the label.
 */
using System;
using System.Collections.Generic;
using Lantedor.Windows.Data.Converters;
using Lantedor.Sentinel.Resources;

namespace Lantedor.Platform.Windows.Controls.Unit
{
    /// <summary>
    /// Converter to show text in entity listview name column based in count.
    /// </summary>
    internal class VideoUnitToUpgradeItemsToNameConverter : OneWayValueConverter
    {
        /// <inheritdoc/>
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var list = (List<VideoUnitToUpgradeItem>)value;
            if (list == null || list.Count == 0)
            {
                return string.Empty;
            }
            if (list.Count == 1)
            {
                var name = list[0].Name;
                if (!string.IsNullOrEmpty(name))
                {
                    return name;
                }
                return "--";
            }
            return list.Count + " " + TLanguage.GetString(TID.MassConfigurationSelectedRowsLabel);
        }
    }
}
