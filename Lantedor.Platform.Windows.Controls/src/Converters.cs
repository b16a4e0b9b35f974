/*
 * WPF binding converters that turn bound values into display values. They produce localized
 * labels, enum members, day counts, margins, orientations and severity brushes. The classes share
 * no state and never call one another. The one-way ones derive from OneWayValueConverter or
 * OneWayMultiValueConverter and override only Convert. Input of the wrong type falls back to null,
 * a fixed default, or the input itself, depending on the converter.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;
using Lantedor.Sentinel.Common.Config.Enumerations;
using Lantedor.Sentinel.Resources;
using Lantedor.Windows.Data.Converters;

namespace Lantedor.Platform.Windows.Controls
{
    #region Converters

    /// <summary>
    /// Builds a localized label around an integer and its ordinal specifier. For 3 the result is
    /// resource text 2178, a space, "3" followed by the specifier TLanguage gives for 3, a space,
    /// then resource text 2333. Non-int input yields null.
    /// </summary>
    [ValueConversion(typeof(int), typeof(string))]
    sealed class MinuteToLblConverter : IValueConverter
    {
        ///////////////////////////////////////////////////////////////////////
        /// PUBLIC METHODS
        ///////////////////////////////////////////////////////////////////////
        #region PUBLIC METHODS

        public object? Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is int)
            {
                var v = (int)value;
                return $"{TLanguage.GetString(2178)} {v}{TLanguage.GetOrdinalSpecifier(v)} {TLanguage.GetString(2333)}";
            }
            return null;
        }

        public object? ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
        #endregion
    }

    /// <summary>
    /// Maps between an integer and a member of the enum type passed as the converter parameter,
    /// going through the value's string form. Without a Type parameter, Convert gives null and
    /// ConvertBack gives 0.
    /// </summary>
    [ValueConversion(typeof(Type), typeof(Enum))]
    sealed class IntegerToEnumConverter : IValueConverter
    {
        ///////////////////////////////////////////////////////////////////////
        /// PUBLIC METHODS
        ///////////////////////////////////////////////////////////////////////
        #region PUBLIC METHODS

        public object? Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Enum? retVal = null;

            var type = parameter as Type;
            if (type != null)
            {
                // Enum.Parse accepts either a member name or a numeric string, so an int 2 becomes
                // the member whose value is 2. Text that matches neither makes Enum.Parse throw.
                retVal = (Enum)Enum.Parse(type, value.ToString());
            }

            return retVal;
        }

        public object? ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var retVal = 0;

            var type = parameter as Type;
            if (type != null)
            {
                // The unboxing cast to int needs the enum's underlying type to be int.
                retVal = (int)Enum.Parse(type, value.ToString());
            }

            return retVal;
        }
        #endregion
    }

    /// <summary>
    /// Turns a month number into its day count through DateTimeHelper.DaysInMonth. Any non-int
    /// value yields null.
    /// </summary>
    [ValueConversion(typeof(int), typeof(int))]
    sealed class MaxDaysInMonthConverter : OneWayValueConverter
    {
        ///////////////////////////////////////////////////////////////////////
        /// PUBLIC METHODS
        ///////////////////////////////////////////////////////////////////////
        #region PUBLIC METHODS

        public override object? Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is int)
            {
                var month = (int)value;
                return Lantedor.Utils.DateTimeHelper.DaysInMonth(month, false);
            }
            return null;
        }
        #endregion
    }
    #endregion

    [ValueConversion(typeof(System.Windows.Media.Brush), typeof(System.Windows.Thickness))]
    public sealed class BackgroundToMarginConverter : OneWayValueConverter
    {
        public override object? Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var brush = value as System.Windows.Media.Brush;
            // Only a non-null brush other than the shared Brushes.Transparent gets a uniform
            // margin of 10. Null, a non-brush value or Transparent yields zero on every side.
            if (brush != null && !System.Windows.Media.Brushes.Transparent.Equals(brush))
            {
                return new System.Windows.Thickness(10);
            }
            else
            {
                return new System.Windows.Thickness(default);
            }
        }
    }

    /// <summary>
    /// Left and Right docking map to Vertical, and Top and Bottom map to Horizontal. A non-Dock
    /// value yields null.
    /// </summary>
    [ValueConversion(typeof(Dock), typeof(Orientation))]
    public sealed class DockPositionToOrientationConverter : OneWayValueConverter
    {
        public override object? Convert(object value, Type typeTarget, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is Dock dock)
            {
                switch (dock)
                {
                    case Dock.Left:
                    case Dock.Right:
                        {
                            return Orientation.Vertical;
                        }
                    case Dock.Top:
                    case Dock.Bottom:
                        {
                            return Orientation.Horizontal;
                        }
                }
            }

            return null;
        }
    }


    [ValueConversion(typeof(Dock), typeof(System.Windows.Thickness))]
    public sealed class DockPositionToThicknessConverter : OneWayValueConverter
    {
        public override object? Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The dock side comes from the converter parameter, and the bound double goes on that
            // side only. Parameter Top with value 20.0 gives Thickness(0, 20, 0, 0).
            if (parameter is Dock dock)
            {
                switch (dock)
                {
                    case Dock.Left:
                        {
                            return new System.Windows.Thickness((double)value, 0, 0, 0);
                        }
                    case Dock.Top:
                        {
                            return new System.Windows.Thickness(0, (double)value, 0, 0);
                        }
                    case Dock.Right:
                        {
                            return new System.Windows.Thickness(0, 0, (double)value, 0);
                        }
                    case Dock.Bottom:
                        {
                            return new System.Windows.Thickness(0, 0, 0, (double)value);
                        }
                }
            }

            // Without a Dock parameter the input passes through unchanged.
            return value;
        }
    }

    [ValueConversion(typeof(Severity), typeof(System.Windows.Media.SolidColorBrush))]
    public sealed class NotificationSeverityToBackgroundBrushConverter : OneWayValueConverter
    {
        public override object? Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Critical maps to red and Warning to orange. Every other severity, and any
            // non-Severity input, gets the fixed opaque color below. Each call creates a new
            // brush.
            if (value is Severity severity)
            {
                switch (severity)
                {
                    case Severity.Critical:
                        {
                            return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
                        }
                    case Severity.Warning:
                        {
                            return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Orange);
                        }
                }
            }

            return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 136, 238));
        }
    }

    [ValueConversion(typeof(Severity), typeof(System.Windows.Media.SolidColorBrush))]
    public sealed class NotificationSeverityToBorderBrushConverter : OneWayValueConverter
    {
        public override object? Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Same mapping as the background converter but with dark red and dark orange. The
            // fallback is DodgerBlue.
            if (value is Severity severity)
            {
                switch (severity)
                {
                    case Severity.Critical:
                        {
                            return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.DarkRed);
                        }
                    case Severity.Warning:
                        {
                            return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.DarkOrange);
                        }
                }
            }

            return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.DodgerBlue);
        }
    }

    /// <summary>
    /// Combines two bound values, values[0] as a double size and values[1] as a brush, with the
    /// dock side as the parameter. The array must hold at least two entries for the indexing to
    /// succeed.
    /// </summary>
    public sealed class ThreatLevelTaskbarMarginConverter : OneWayMultiValueConverter
    {
        public override object? Convert(object?[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (parameter is Dock dock)
            {
                if (values[0] is double size)
                {
                    if (values[1] is System.Windows.Media.Brush brush)
                    {
                        // The margin is 10 for any brush other than Transparent and 0 for
                        // Transparent. It pads the outer edges, and for Left and Right it is added
                        // to size on the top edge. Example: Left, size 40, a red brush gives
                        // Thickness(10, 50, 0, 0). Top gives (10, 10, 0, 0), Right gives (0, 50,
                        // 10, 0) and Bottom gives (10, 0, 0, 10).
                        double margin = 0;
                        if (!System.Windows.Media.Brushes.Transparent.Equals(brush))
                        {
                            margin = 10;
                        }

                        switch (dock)
                        {
                            case Dock.Left: return new System.Windows.Thickness(margin, size + margin, 0, 0);
                            case Dock.Top: return new System.Windows.Thickness(margin, margin, 0, 0);
                            case Dock.Right: return new System.Windows.Thickness(0, size + margin, margin, 0);
                            case Dock.Bottom: return new System.Windows.Thickness(margin, 0, 0, margin);
                        }
                    }
                }
            }

            // Reached when the parameter, size or brush has the wrong type, or the dock value is
            // none of the four sides.
            return new System.Windows.Thickness(0);
        }
    }

    [ValueConversion(typeof(bool), typeof(System.Windows.Thickness))]
    public sealed class WindowStateToThicknessConverter : OneWayValueConverter
    {
        public override object? Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A maximized window gets zero thickness. Any other state, or a non-WindowState input,
            // gets 1 on every side.
            if (value is System.Windows.WindowState windowState)
            {
                if (windowState == System.Windows.WindowState.Maximized)
                {
                    return new System.Windows.Thickness(0);
                }
            }

            return new System.Windows.Thickness(1);
        }
    }
}
