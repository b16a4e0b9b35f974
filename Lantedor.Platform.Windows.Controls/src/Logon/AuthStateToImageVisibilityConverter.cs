/*
 * WPF one-way binding converters for a logon view that turn a test SSO authentication step,
 * booleans, a log severity and a count into Visibility values, color strings, image URI strings or
 * localized text. Several compare the bound step (value) with a step passed as ConverterParameter,
 * treating value + 1 as the step that follows the current one. Each class derives from
 * OneWayValueConverter and overrides only Convert. Most throw NotSupportedException when the value
 * or parameter is not of the expected type.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Windows.Data.Converters;

namespace Lantedor.Platform.Windows.Controls.Logon
{
using Images = Lantedor.Sentinel.Common.Enumerations.Images;

	/// <summary>
	/// Shows the image for every step up to and including the one after the current value. Example:
	/// with value at underlying 2, images whose parameter is 0 through 3 are visible, and those at
	/// 4 or above collapse.
	/// </summary>
	[ValueConversion(typeof(TestSSOAuthStep), typeof(Visibility))]
	internal class AuthStateToImageVisibilityConverter : OneWayValueConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is TestSSOAuthStep && parameter is TestSSOAuthStep)
			{
				if ((TestSSOAuthStep)value + 1 >= (TestSSOAuthStep)parameter)
				{
					return Visibility.Visible;
				}
				return Visibility.Collapsed;
			}
			throw new NotSupportedException();
		}
	}

	[ValueConversion(typeof(TestSSOAuthStep), typeof(String))]
	internal class AuthStateToColorConverter : OneWayValueConverter
	{
		private const string RedColor = "#FF0000";
		private const string GreenColor = "#32CD32";
		private const string GrayColor = "#FFFFFF";

		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is TestSSOAuthStep && parameter is TestSSOAuthStep)
			{
				// The inner is-checks repeat the outer one. If either side is NoError, an empty
				// string is returned before any ordering comparison runs.
				if ((value is TestSSOAuthStep && (TestSSOAuthStep)value == TestSSOAuthStep.NoError)
					|| (parameter is TestSSOAuthStep && (TestSSOAuthStep)parameter == TestSSOAuthStep.NoError))
				{
					return String.Empty;
				}
				// The step right after value is red, steps at or below value are green, and later
				// steps fall through to gray. Example: with value 2, parameter 3 gives red, 1 or 2
				// gives green, and 4 gives gray.
				if ((TestSSOAuthStep)value + 1 == (TestSSOAuthStep)parameter)
				{
					return RedColor;
				}
				if ((TestSSOAuthStep)value >= (TestSSOAuthStep)parameter)
				{
					return GreenColor;
				}
				return GrayColor;
			}
			throw new NotSupportedException();
		}
	}

	[ValueConversion(typeof(TestSSOAuthStep), typeof(Visibility))]
	internal class AuthStateToErrorVisibilityConverter : OneWayValueConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Needs no parameter; a null or non-step value collapses instead of throwing.
			if (value is TestSSOAuthStep && (TestSSOAuthStep)value != TestSSOAuthStep.NoError)
			{
				return Visibility.Visible;
			}
			return Visibility.Collapsed;
		}
	}

	[ValueConversion(typeof(TestSSOAuthStep), typeof(String))]
	internal class AuthStateToErrorDescriptionConverter : OneWayValueConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Describes the step after value, which is the step
			// AuthStateToErrorDescriptionVisibilityConverter shows. There is no type check here,
			// so value must be a boxed TestSSOAuthStep or the cast throws.
			var errorStep = (TestSSOAuthStep)((TestSSOAuthStep)value + 1);
			// The text comes from the resource id in that step's ErrorHelpDescriptionAttribute,
			// looked up through TLanguage.
			return TLanguage.GetString(errorStep.GetAttributeOfType<ErrorHelpDescriptionAttribute>().RessourceIdValue);
		}
	}

	[ValueConversion(typeof(TestSSOAuthStep), typeof(Visibility))]
	internal class AuthStateToErrorDescriptionVisibilityConverter : OneWayValueConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is TestSSOAuthStep && parameter is TestSSOAuthStep)
			{
				// This is the same comparison AuthStateToColorConverter uses for red, but without
				// its NoError check, so only the parameter naming the step after value is visible.
				if ((TestSSOAuthStep)value + 1 == (TestSSOAuthStep)parameter)
				{
					return Visibility.Visible;
				}
				return Visibility.Collapsed;
			}
			throw new NotSupportedException();
		}
	}

	[ValueConversion(typeof(bool), typeof(Visibility))]
	class BooleanToVisibilityConverter : OneWayValueConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is bool)
			{
				// True collapses and false shows; InvertedBooleanToVisibilityConverter below uses
				// the opposite mapping.
				if ((bool)value)
				{
					return Visibility.Collapsed;
				}
				else
				{
					return Visibility.Visible;
				}
			}
			throw new NotSupportedException();
		}
	}

	[ValueConversion(typeof(bool), typeof(Visibility))]
	class InvertedBooleanToVisibilityConverter : OneWayValueConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is bool)
			{
				if (!(bool)value)
				{
					return Visibility.Collapsed;
				}
				else
				{
					return Visibility.Visible;
				}
			}
			throw new NotSupportedException();
		}
	}

	[ValueConversion(typeof(bool), typeof(string))]
	class LoggingActivatedToSmallImageConverter : OneWayValueConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is bool)
			{
				// False selects the StopServer small image and true selects Information, both
				// returned as URI strings rather than image objects.
				if (!(bool)value)
				{
					return Lantedor.Sentinel.Resources.ImageProvider.GetImageUriString(Images.SmallImage.StopServer);
				}
				else
				{
					return Lantedor.Sentinel.Resources.ImageProvider.GetImageUriString(Images.SmallImage.Information);
				}
			}
			throw new NotSupportedException();
		}
	}

	[ValueConversion(typeof(Platform.Common.Enumerations.LogSeverity), typeof(Visibility))]
	class LogSeverityToDefaultErrorVisibilityConverter : OneWayValueConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is Platform.Common.Enumerations.LogSeverity)
			{
				// Every severity other than Warning is visible, so this converter and the warning
				// one below give opposite results for any LogSeverity value.
				if ((Lantedor.Platform.Common.Enumerations.LogSeverity)value != Lantedor.Platform.Common.Enumerations.LogSeverity.Warning)
				{
					return Visibility.Visible;
				}
				else
				{
					return Visibility.Collapsed;
				}
			}
			throw new NotSupportedException();
		}
	}
	[ValueConversion(typeof(Platform.Common.Enumerations.LogSeverity), typeof(Visibility))]
	class LogSeverityToWarningVisibilityConverter : OneWayValueConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is Platform.Common.Enumerations.LogSeverity)
			{
				if ((Lantedor.Platform.Common.Enumerations.LogSeverity)value == Lantedor.Platform.Common.Enumerations.LogSeverity.Warning)
				{
					return Visibility.Visible;
				}
				else
				{
					return Visibility.Collapsed;
				}
			}
			throw new NotSupportedException();
		}
	}

	[ValueConversion(typeof(int), typeof(System.Windows.Visibility))]
	internal class ListCountToVisibility : OneWayValueConverter
	{
		#region Public Methods

		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is int)
			{
				// Zero and negative counts collapse. Non-int values, including null, throw.
				if ((int)value <= 0)
				{
					return Visibility.Collapsed;
				}
				else
				{
					return Visibility.Visible;
				}
			}
			throw new NotSupportedException();
		}

		#endregion
	}
}
