/*
 * Computes a ListView column width. The result is either the ListView's ActualWidth scaled by a
 * number, or the space left after every column but the last, with an optional minimum. The
 * multi-value form, which reads the ListView from values[1], and the single-value form run the
 * same calculation.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace Lantedor.Synergis.Windows.Data.Converters
{
    public class ColumnWidthConverter : IMultiValueConverter, IValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values[1] == null)
            {
                return null;
            }
            var list = values[1] as ListView;
            var gridView = list.View as GridView;
            int min = 0;

            // A parameter that parses as an integer is a minimum width; a null parameter means
            // minimum 0; any other parameter is read as a number followed by one trailing
            // character.
            bool isPercent = parameter != null && !int.TryParse(parameter.ToString(), out min);

            if (isPercent)
            {
                var percent = parameter.ToString();
                var val = double.Parse(percent.Substring(0, percent.Length - 1), CultureInfo.InvariantCulture);
                // The trailing character is dropped and ActualWidth is multiplied by the rest,
                // parsed with the invariant culture: "0.5%" on a list 400 wide gives 200.
                return list.ActualWidth * val;
            }

            double sumColumns = 0.0;
            for (int i = 0; i < gridView.Columns.Count - 1; i++)
            {
                sumColumns += gridView.Columns[i].ActualWidth;
            }
            // With a list 500 wide and columns 100, 150 and a last one, width is 250; a parameter
            // "300" then raises the result to 300.
            double width = list.ActualWidth - sumColumns;

            if (width > min)
            {
                return width;
            }
            return min;

        }

        public object Convert(object value, Type type, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }
            var list = value as ListView;
            var gridView = list.View as GridView;
            int min = 0;

            bool isPercent = parameter != null && !int.TryParse(parameter.ToString(), out min);

            if (isPercent)
            {
                var percent = parameter.ToString();
                var val = double.Parse(percent.Substring(0, percent.Length - 1), CultureInfo.InvariantCulture);
                return list.ActualWidth * val;
            }

            double sumColumns = 0.0;
            for (int i = 0; i < gridView.Columns.Count - 1; i++)
            {
                sumColumns += gridView.Columns[i].ActualWidth;
            }
            double width = list.ActualWidth - sumColumns;

            if (width > min)
            {
                return width;
            }
            return min;
        }

        public object ConvertBack(object o, Type type, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
