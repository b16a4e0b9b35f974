/*
 * Picks a tile's border brush from four bound flags, in this order: current screen, transition
 * entered, alarm override and resource trouble. The result is the theme's TileDefaultBorder
 * resource unless all four arrive as bools and the alarm override is false. When that resource is
 * missing, a gray chosen by the theme lighting is used instead. Otherwise trouble wins as red,
 * then current screen as orange, then an entered transition as a selection brush.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using Lantedor.Themes;
using Lantedor.Themes.Enumerations;

namespace Lantedor.Synergis.Tiles
{
    internal sealed class TileBorderBrushConverter : IMultiValueConverter
    {
        /// <summary>
        /// The shared brush is created once and frozen, so the single instance is immutable and can
        /// be used from any thread.
        /// </summary>
        static TileBorderBrushConverter()
        {
            s_brush = new SolidColorBrush(Color.FromRgb(10, 190, 239));
            s_brush.Freeze();
        }

        #region IMultiValueConverter Members

        /// <summary>
        /// The values array must hold at least four entries, and each later index is read only
        /// after the previous one proved to be a bool. Example: {true, false, false, false} gives
        /// orange, while {true, true, false, true} gives red because trouble is checked first.
        /// </summary>
        public object Convert(object[] values, Type typeTarget, object parameter, CultureInfo culture)
        {
            if (values[0] is bool)
            {
                bool   isCurrentScreen = (bool)values[0];
                object inTransition    = values[1];

                if (inTransition is bool)
                {
                    bool isTransitionEntered = (bool)inTransition;
                    object alarm             = values[2];

                    if (alarm is bool)
                    {
                        bool alarmOverride = (bool)alarm;
                        object hasResourceTrouble = values[3];

                        if (hasResourceTrouble is bool)
                        {
                            bool hasTrouble = (bool)hasResourceTrouble;

                            if (!alarmOverride)
                            {
                                if (hasTrouble)
                                {
                                    return Brushes.Red;
                                }

                                if (isCurrentScreen)
                                {
                                    return Brushes.Orange;
                                }

                                if (isTransitionEntered)
                                {
                                    // In compact mode under light lighting, the fixed brush from
                                    // the static constructor replaces the theme's selection brush.
                                    if (FeatureAvailabilityManager.IsSecurityCenterCompact && AppearanceManager.Lighting == ThemeLighting.Light)
                                    {
                                        return s_brush;
                                    }

                                    // Falls back to yellow when the resource is absent or is not a
                                    // SolidColorBrush.
                                    return Application.Current.TryFindResource("TileDefaultSelectionBorder") as SolidColorBrush ?? Brushes.Yellow;
                                }
                            }
                        }
                    }
                }
            }

            SolidColorBrush tileDefaultBorder = Application.Current.TryFindResource("TileDefaultBorder") as SolidColorBrush;
            if (tileDefaultBorder != null)
            {
                return tileDefaultBorder;
            }
            // Reached when any flag is not a bool, when the alarm override is true, or when
            // trouble, current screen and transition are all false.
            return AppearanceManager.Lighting != ThemeLighting.Light ? Brushes.DimGray : Brushes.LightGray;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("ConvertBack not supported");
        }
        #endregion

        private static readonly SolidColorBrush s_brush;
    }
}
