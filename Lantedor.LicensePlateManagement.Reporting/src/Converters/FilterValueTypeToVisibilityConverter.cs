using System;
using System.Globalization;
using System.Windows;
using Lantedor.Synergis.Reporting.AutoVu.Filters;
using Lantedor.Windows.Data.Converters;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Synergis.Reporting.AutoVu.Converters
{
    /// <summary>
    /// Converts a filter value type name to a visibility.
    /// </summary>
    public class FilterValueTypeToVisibilityConverter : OneWayMultiValueConverter
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns Collapsed unless values hold a filter name and the available filter list;
            // also Collapsed if the name is absent from the list.
            if (!(values[0] is string filterName)) return Visibility.Collapsed;

            if (!(values[1] is List<AvailableFilterType> filterNames)) return Visibility.Collapsed;

            return filterNames.FirstOrDefault(x => x.UserReadableName == filterName)?.FilterValueType == FilterValueType.Text ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
