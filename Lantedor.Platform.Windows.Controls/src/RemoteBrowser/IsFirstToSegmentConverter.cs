/*
 * Builds the outline of a breadcrumb segment as line segments from three bound values: a
 * first-item flag, an arrow size and a height. The first item gets a five-line outline with a
 * pointed tip; any other item gets a four-line rectangle.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Lantedor.Platform.Windows.Controls.RemoteBrowser
{
	/// <summary>
	/// Convert to PathSegment for the path of the breadcrumb
	/// </summary>
	public sealed class IsFirstToSegmentConverter : IMultiValueConverter
	{
		object IMultiValueConverter.Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			PathSegmentCollection segments = null;

			// Any count other than three, or values not in the order bool, double, double, leave
			// segments null.
			if (values.Length == 3)
			{
				if ((values[0] is bool) &&
					(values[1] is double) &&
					(values[2] is double))
				{
					bool isFirst = (bool)values[0];
					double arrowSize = (double)values[1];
					double height = (double)values[2];

					if (isFirst)
					{
						// With arrowSize 20 and height 30, the points are (12,0), (20,15),
						// (12,30), (0,30), (0,0), so the tip sits at mid-height, 8 units past the
						// straight edge.
						segments = new PathSegmentCollection(5)
						{
							new LineSegment(new Point(arrowSize - 8, 0), true),
							new LineSegment(new Point(arrowSize, height / 2), true),
							new LineSegment(new Point(arrowSize - 8, height), true),
							new LineSegment(new Point(0, height), true),
							new LineSegment(new Point(0, 0), true)
						};
					}
					else
					{
						// The outline is arrowSize wide and height tall.
						segments = new PathSegmentCollection(4)
						{
							new LineSegment(new Point(arrowSize, 0), true),
							new LineSegment(new Point(arrowSize, height), true),
							new LineSegment(new Point(0, height), true),
							new LineSegment(new Point(0, 0), true)
						};
					}
				}
			}

			return segments;
		}

		object[] IMultiValueConverter.ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
