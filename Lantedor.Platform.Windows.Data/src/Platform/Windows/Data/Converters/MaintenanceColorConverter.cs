/*
 * Picks the brush for an entity's maintenance color: a solid brush of that color when it is not
 * orange, otherwise a fixed orange foreground or a selection-dependent gradient. The color comes
 * from EntityImage.GetMaintenanceColor for the GUID being converted.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using Lantedor.Platform.Common.Core;
using Lantedor.Synergis.Windows.Data;
using Lantedor.Synergis.Windows.Data.Converters;

namespace Lantedor.Platform.Windows.Data.Converters
{
    public sealed class MaintenanceColorConverter : WorkspaceConverter
    {
        /// <summary>
        /// Caches the last non-orange brush per instance; it is replaced only when the color
        /// changes, so consecutive conversions of the same color share one brush.
        /// </summary>
        private SolidColorBrush m_currentBrushColor = Brushes.Orange;

        private static readonly SolidColorBrush m_foregroundBrush = Brushes.Orange;

        /// <summary>
        /// Gradients run from the bottom (0,1) to the top (0,0) and are static, so every converter
        /// instance shares them.
        /// </summary>
        private static readonly LinearGradientBrush m_gradientBrushNotSelected = new LinearGradientBrush(Color.FromRgb(198, 129, 0), Color.FromRgb(157, 102, 0), new Point(0, 1), new Point(0, 0));

        private static readonly LinearGradientBrush m_gradientBrushSelected = new LinearGradientBrush(Colors.Orange, Color.FromRgb(170, 111, 0), new Point(0, 1), new Point(0, 0));

        /// <summary>
        ///     Indicates if the converter should return a Foreground Color if no replacement was found.
        /// </summary>
        public bool IsForeground { get; set; }

        /// <summary>Convert the value</summary>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var guid = (value as Guid?) ?? Guid.Empty;
            var color = EntityImage.GetMaintenanceColor(Proxy, guid);
            var colorTmp = ColorConverter.ConvertFromString(color.ToString());

            // Orange is treated as no replacement color and falls through to the default brushes.
            if (colorTmp is Color c && c != Colors.Orange)
            {
                if (c != m_currentBrushColor.Color)
                {
                    m_currentBrushColor = new SolidColorBrush(c);
                }

                return m_currentBrushColor;
            }

            if (IsForeground)
            {
                return m_foregroundBrush;
            }

            return IsSelected ? m_gradientBrushSelected : m_gradientBrushNotSelected;
        }

        /// <summary>
        /// Indicates if the item is selected in order to return the right brush or not.
        /// </summary>
        public bool IsSelected { get; set; }
    }
}
