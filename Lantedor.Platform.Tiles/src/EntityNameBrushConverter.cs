using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Windows.Data.Converters;

namespace Lantedor.Synergis.Tiles
{
	//*********************************************************************
	/// <summary>
	/// Converter, returning the background brush for an entity name.
	/// </summary>
	[ValueConversion(typeof(ISourceContent), typeof(Brush))]
	internal sealed class EntityNameBrushConverter : OneWayValueConverter
	{
		//*********************************************************************
		/// <summary>
		/// When overridden in a derived class, converts a value.
		/// </summary>
		/// <param name="value">The value produced by the binding source.</param>
		/// <param name="typeTarget">The type of the binding target property.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>A converted value.</returns>
		//*********************************************************************
		public override Object Convert(Object value, Type typeTarget, Object parameter, CultureInfo culture)
		{
			if (value is IEventContent || value is IAlarmContent)
			{
				var group = value as ITileContentGroup;
				// Content that is not an ITileContentGroup gives null here, and the == true
				// comparison treats that as not in an unpacked group, so it falls through to
				// transparent.
				if (group?.IsMemberOfUnpackedGroup == true)
				{
					return Brushes.Black;
				}

				return Brushes.Transparent;
			}

			// Black is used when the theme resource is missing or is not a SolidColorBrush.
			return (Application.Current.TryFindResource("TileEntityNameBackground") as SolidColorBrush) ?? Brushes.Black;
		}
	};
}
