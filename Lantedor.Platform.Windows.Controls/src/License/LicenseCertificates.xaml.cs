/*
 * Hosts a license-certificates view whose presenter is created before its markup loads, and
 * provides two binding converters. One converter formats a date as a local short date in the
 * application's current culture. The other picks a label style from how many days remain before an
 * expiration date, comparing it against the current UTC time.
 */
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.License;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;


namespace Lantedor.Platform.Windows.Controls.License
{
	/// <summary>
	/// Interaction logic for LicenseCertificates.xaml
	/// </summary>
	public partial class LicenseCertificates : UserControl
	{
		#region Properties

		public LicenseCertificatesPresenter Presenter
		{
			get => (LicenseCertificatesPresenter)GetValue(PresenterProperty);
			set => SetValue(PresenterProperty, value);
		}
		#endregion

		#region Constructor

		public LicenseCertificates()
		{
			// Assigned before InitializeComponent, so the markup's elements are created with
			// Presenter already holding a presenter instance.
			this.Presenter = new LicenseCertificatesPresenter();

			InitializeComponent();
		}

		#endregion

		public static readonly DependencyProperty PresenterProperty = DependencyProperty.Register("Presenter", typeof(LicenseCertificatesPresenter), typeof(LicenseCertificates), new PropertyMetadata(null));
	}

	/// <summary>
	/// DateTime to string converter using the current culture ShortDatePattern
	/// </summary>
	public class DateToStringConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Any non-DateTime value, including null, falls through to an empty string.
			if (value is DateTime)
			{
				DateTime date = (DateTime)value;

				// "d" is the standard short date pattern, taken from TLanguage.CurrentCulture
				// rather than the culture argument supplied by the binding. ToLocalTime treats a
				// value of Unspecified kind as UTC.
				return date.ToLocalTime().ToString("d", TLanguage.CurrentCulture);
			}

			return String.Empty;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}

	/// <summary>
	/// Converts expiration date to a colored Label
	/// </summary>
	public class ExpirationDateToColorConverter : IValueConverter
	{
		/// <summary>
		/// Day threshold below which a date counts as about to expire; the constructor sets it to
		/// 7.
		/// </summary>
		public int AboutToExpire { get; set; }

		public ExpirationDateToColorConverter()
		{
			this.AboutToExpire = 7;
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			Label lbl = new Label();
			// Starts from the fresh label's own Style, which is returned unchanged when value is
			// not a DateTime or the date is at least AboutToExpire days away.
			Style style = lbl.Style;
			if (value is DateTime)
			{
				DateTime expirationDate = (DateTime)value;
				// Example: an expiration 3.5 days ahead gives TotalDays 3.5, below 7, so yellow;
				// one 0.2 days past gives -0.2, which matches both checks.
				TimeSpan timeSpan = expirationDate - DateTime.UtcNow;
				if (timeSpan.TotalDays < this.AboutToExpire)
				{
					// The label has no parent, so FindResource resolves through application
					// resources and throws if the key is missing.
					style = (Style)lbl.FindResource("yellowLabel");
				}

				// Checked after the yellow test so that an expired date ends up red rather than
				// yellow.
				if (timeSpan.TotalDays < 0)
				{
					style = (Style)lbl.FindResource("redLabel");
				}
			}

			return style;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
