using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace Lantedor.Platform.Windows.Controls.Taskbar
{
    /// <summary>
    /// Active To Brush Converter
    /// </summary>
    [ValueConversion(typeof(Boolean), typeof(Brush))]
    internal sealed class ActiveToBrushConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Convert
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null or non-bool value is treated like false and gives a transparent brush.
            if (value is bool && ((bool)value))
            {
                // TryFindResource returns null when the key is missing, so the lookup falls back
                // to LightBlue instead of clearing the background. Application.Current must not be
                // null here.
                return Application.Current.TryFindResource("ActiveTaskMenuItemBackground") as Brush ?? Brushes.LightBlue;
            }
            else
            {
                // Transparent still lets the element receive hit-testing, unlike a null brush.
                return Brushes.Transparent;
            }
        }

        /// <summary>
        /// ConvertBack not supported
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("ConvertBack not supported");
        }

        #endregion IValueConverter Members
    }

    /// <summary>
    /// Converts the position of the pages' header on the left, top, right or bottom
    /// to a margin (text header container margin).
    /// </summary>
    [ValueConversion(typeof(Dock), typeof(Thickness))]
    public class DockPositionToMarginConverter : IValueConverter
    {
        /// <summary>
        /// Gets the text header container's margin based on the position of pages' header.
        /// </summary>
        /// <param name="value">A position that is of type System.Windows.Controls.Dock.</param>
        /// <param name="typeTarget">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>The correct text header container's margin.</returns>
        public object Convert(object value, Type typeTarget, object parameter, System.Globalization.CultureInfo culture)
        {
            // A non-Dock value keeps this zero margin.
            Thickness thickness = new Thickness(0, 0, 0, 0);

            if (value is Dock)
            {
                switch ((Dock)value)
                {
                    case Dock.Top:
                        thickness = PageList.TopItemMargin;
                        break;

                    case Dock.Bottom:
                        thickness = PageList.BottomItemMargin;
                        break;

                    case Dock.Left:
                    // Left and right docking share one margin. Only top and bottom get separate
                    // values.
                    case Dock.Right:
                        thickness = PageList.VerticalItemMargin;
                        break;
                }
            }

            return thickness;
        }

        /// <summary>
        /// Not implemented.
        /// </summary>
        public object ConvertBack(object value, Type typeTarget, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Converts the position of the page header: left, top, right or bottom to its style.
    /// </summary>
    [ValueConversion(typeof(Dock), typeof(Style))]
    public class DockPositionToStyleConverter : IValueConverter
    {
        /// <summary>
        /// Gets the style of the page header according to its position.
        /// </summary>
        /// <param name="value">A position that is of type System.Windows.Controls.Dock.</param>
        /// <param name="typeTarget">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>The correct style of the page header element.</returns>
        public object Convert(object value, Type typeTarget, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is Dock)
            {
                // The key stays empty only for a Dock value outside the four cases, which skips
                // the lookup.
                string key = string.Empty;

                switch ((Dock)value)
                {
                    case Dock.Top:
                        key = "PageButtonTopStyle";
                        break;

                    case Dock.Bottom:
                        key = "PageButtonBottomStyle";
                        break;

                    case Dock.Left:
                        key = "PageButtonLeftStyle";
                        break;

                    case Dock.Right:
                        key = "PageButtonRightStyle";
                        break;
                }

                if (!string.IsNullOrEmpty(key))
                {
                    // The indexer searches only the application dictionary, not the merged window
                    // resources. If the key is missing, the result is null and the method falls
                    // through to return null.
                    object obj = Application.Current.Resources[key];
                    if (obj != null)
                    {
                        return obj;
                    }
                }
            }

            // Returning null clears the Style, so the element falls back to its default style.
            return null;
        }

        /// <summary>
        /// Not implemented.
        /// </summary>
        public object ConvertBack(object value, Type typeTarget, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Converts the position of the page header: left, top, right or bottom to its rect style.
    /// </summary>
    [ValueConversion(typeof(Dock), typeof(Style))]
    public class DockPositionToRectStyleConverter : IValueConverter
    {
        /// <summary>
        /// Gets the the style of the rectangle that is below the labels.
        /// The correct rectangle appears when the cursor is on the label.
        /// </summary>
        /// <param name="value">A position that is of type System.Windows.Controls.Dock.</param>
        /// <param name="typeTarget">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>The correct style of the rect corresponding to the page.</returns>
        public object Convert(object value, Type typeTarget, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is Dock)
            {
                // As in the header style converter, an empty key means an unknown Dock value, and
                // no lookup is made.
                string key = string.Empty;

                switch ((Dock)value)
                {
                    case Dock.Top:
                        key = "PageRectTopStyle";
                        break;

                    case Dock.Bottom:
                        key = "PageRectBottomStyle";
                        break;

                    case Dock.Left:
                        key = "PageRectLeftStyle";
                        break;

                    case Dock.Right:
                        key = "PageRectRightStyle";
                        break;
                }

                if (!string.IsNullOrEmpty(key))
                {
                    // Same application-level lookup as the header style: a missing key yields
                    // null.
                    object obj = Application.Current.Resources[key];
                    if (obj != null)
                    {
                        return obj;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Not implemented.
        /// </summary>
        public object ConvertBack(object value, Type typeTarget, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Converts the position of the tray: left, top, right or bottom to the thickness property from the margin.
    /// Not really necessary because it is 0, but if this must change this class will be useful.
    /// </summary>
    [ValueConversion(typeof(Dock), typeof(Thickness))]
    public class DockPositionToTrayMarginConverter : IValueConverter
    {
        /// <summary>
        /// Gets the thickness of the border's margin corresponding the position of the tray.
        /// The value is negative, bc thus the margin will be outside of the tray.
        /// </summary>
        /// <param name="value">A position that is of type System.Windows.Controls.Dock.</param>
        /// <param name="typeTarget">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>The correct margin of the margin.</returns>
        public object Convert(object value, Type typeTarget, object parameter, System.Globalization.CultureInfo culture)
        {
            // Each case gives a -4 margin on the side opposite the dock edge, so the border
            // reaches 4 units toward the content area.
            if (value is Dock)
            {
                switch ((Dock)value)
                {
                    case Dock.Top:
                        return new Thickness(0, 0, 0, -4);

                    case Dock.Bottom:
                        return new Thickness(0, -4, 0, 0);

                    case Dock.Left:
                        return new Thickness(0, 0, -4, 0);

                    case Dock.Right:
                        return new Thickness(-4, 0, 0, 0);
                }
            }

            // A non-Dock input returns null, not a Thickness. The binding target must tolerate
            // that, or it will report a conversion error.
            return null;
        }

        /// <summary>
        /// Not implemented.
        /// </summary>
        public object ConvertBack(object value, Type typeTarget, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Converts the position of the tray: left, top, right or bottom to the corners to apply on the border.
    /// </summary>
    [ValueConversion(typeof(Dock), typeof(CornerRadius))]
    public class DockPositionToTrayCornersConverter : IValueConverter
    {
        /// <summary>
        /// Gets the thickness to use to obtain the rounded corners effect corresponding the position of the tray.
        /// </summary>
        /// <param name="value">A position that is of type System.Windows.Controls.Dock.</param>
        /// <param name="typeTarget">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>The correct thickness of the border.</returns>
        public object Convert(object value, Type typeTarget, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is Dock)
            {
                // CornerRadius arguments are ordered top-left, top-right, bottom-right,
                // bottom-left.
                switch ((Dock)value)
                {
                    case Dock.Top:
                        // Top docking rounds only the bottom-left corner.
                        return new CornerRadius(0, 0, 0, 18);

                    case Dock.Bottom:
                        // Bottom and Right both round the top-left corner. The pairing for Right
                        // differs from the mirror pattern used for Left.
                        return new CornerRadius(18, 0, 0, 0);

                    case Dock.Left:
                        // Left docking rounds the top-right corner.
                        return new CornerRadius(0, 18, 0, 0);

                    case Dock.Right:
                        return new CornerRadius(18, 0, 0, 0);
                }
            }

            // A non-Dock input gives null instead of a zero CornerRadius.
            return null;
        }

        /// <summary>
        /// Not implemented.
        /// </summary>
        public object ConvertBack(object value, Type typeTarget, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Converts the position of the tray: left, top, right or bottom
    /// to the correct thickness of the border in order to obtain the rounded corners effect.
    /// </summary>
    [ValueConversion(typeof(Dock), typeof(Thickness))]
    public class DockPositionToTrayBorderThicknessConverter : IValueConverter
    {
        /// <summary>
        /// Gets the thickness to use to obtain the rounded corners effect corresponding the position of the tray.
        /// </summary>
        /// <param name="value">A position that is of type System.Windows.Controls.Dock.</param>
        /// <param name="typeTarget">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>The correct thickness of the border.</returns>
        public object Convert(object value, Type typeTarget, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is Dock)
            {
                // Each border side set to 1.5 here should line up with the corner rounded in the
                // corners converter, so the two converters must be changed together.
                switch ((Dock)value)
                {
                    case Dock.Top:
                        // Thickness arguments are ordered left, top, right, bottom. Top docking
                        // draws the left and bottom edges, which meet at the rounded bottom-left
                        // corner.
                        return new Thickness(1.5, 0, 0, 1.5);

                    case Dock.Bottom:
                        // Bottom and Right both draw the left and top edges, the same pair that
                        // meets at the top-left corner rounded for them.
                        return new Thickness(1.5, 1.5, 0, 0);

                    case Dock.Left:
                        // Left docking draws the top and right edges, which meet at its rounded
                        // top-right corner.
                        return new Thickness(0, 1.5, 1.5, 0);

                    case Dock.Right:
                        return new Thickness(1.5, 1.5, 0, 0);
                }
            }

            return null;
        }

        /// <summary>
        /// Not implemented.
        /// </summary>
        public object ConvertBack(object value, Type typeTarget, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
