namespace Lantedor.Synergis.Windows.Data.Converters;

using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

/// <summary>
/// <see cref="IMultiValueConverter"/> used to create the <see cref="PathSegmentCollection"/> that will ultimately build the <see cref="StreamGeometry"/>.
/// </summary>
/// <remarks>
/// <para>This <see cref="IMultiValueConverter"/> expects an <see cref="Array"/> of type [Width (<see cref="double"/>), Height (<see cref="double"/>), Margin (<see cref="Thickness"/>)], as well as the orientation (topleft|topright|bottomleft|bottomright) passed in the converter parameter.</para>
/// <para>Width and Height represent the size of the shape; both must be non zero values.</para>
/// <para>Margin is added to the width and height, because the icons are being displayed in one instead of two areas, and margin need to be kept.</para>
/// <para>Lastly, based on the orientation supplied, a different <see cref="PathSegmentCollection"/> is returned.</para>
/// </remarks>
public sealed class TilePathSegmentsConverter : IMultiValueConverter
{
    /// <inheritdoc/>
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        // The binding must supply exactly width, height and margin; any other count yields no
        // geometry rather than an exception.
        if (values.Length != 3)
            return null;

        // While a source is unresolved WPF passes UnsetValue, and the unboxing casts below would
        // throw on it.
        if (values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue ||
            values[2] == DependencyProperty.UnsetValue)
            return null;

        // These casts throw if the bound values are not a boxed double and a Thickness, so the
        // binding must supply those exact types.
        var width = (double)values[0];
        var height = (double)values[1];
        var margin = (Thickness)values[2];

        // A zero dimension gives no drawable shape, so no segments are produced.
        if (width == 0 || height == 0)
            return null;

        // The margin is folded into the size: width 100, height 20 and a margin of 2 all round
        // give a 104 by 24 shape.
        width += margin.Left + margin.Right;
        height += margin.Top + margin.Bottom;

        PathSegmentCollection segments = null;

        // A null, empty or unrecognised orientation returns null, so the path draws nothing.
        if (parameter is string p && !string.IsNullOrEmpty(p))
        {
            // Lowercasing makes the orientation match case-insensitive, so "TopLeft" and "topleft"
            // behave the same.
            p = p.ToLower();
            if (p.Equals("topleft"))
            {
                // The curve's control points sit at half the height, so the slope spans a
                // horizontal distance equal to the height at the left end.
                segments = new PathSegmentCollection(4)
                {
                    new BezierSegment(new(height / 2, height), new(height / 2, 0), new(height, 0), true),
                    new LineSegment(new(width, 0), true),
                    new LineSegment(new(width, height), true)
                };
            }
            if (p.Equals("topright"))
            {
                // The straight top edge stops one height short of the right edge, leaving room for
                // the slope to reach the bottom-right corner.
                segments = new PathSegmentCollection(4)
                {
                    new LineSegment(new(width - height, 0), true),
                    new BezierSegment(new(width - height / 2, 0), new(width - height / 2, height), new(width, height), true),
                    new LineSegment(new(0, height), true)
                };
            }
            if (p.Equals("bottomleft"))
            {
                // Same control points as topleft, but the curve ends back at the origin, so the
                // slope faces the other way.
                segments = new PathSegmentCollection(4)
                {
                    new BezierSegment(new(height / 2, height), new(height / 2, 0), new(0, 0), true),
                    new LineSegment(new(width, 0), true),
                    new LineSegment(new(width, height), true)
                };
            }
            if (p.Equals("bottomright"))
            {
                // Mirror of bottomleft on the right side, with the curve ending one height in from
                // the right edge.
                segments = new PathSegmentCollection(4)
                {
                    new LineSegment(new(width, 0), true),
                    new BezierSegment(new(width - height / 2, 0), new(width - height / 2, height), new(width - height, height), true),
                    new LineSegment(new(0, height), true)
                };
            }
        }

        return segments;
    }

    /// <inheritdoc/>
    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        // Geometry cannot be mapped back to a size, so the binding must be one-way.
        throw new Exception("The method or operation is not implemented.");
    }
}
