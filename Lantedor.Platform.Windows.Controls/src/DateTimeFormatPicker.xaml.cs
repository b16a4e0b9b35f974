using Lantedor.Sentinel.Resources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Interaction logic for DateTimeFormatPicker.xaml
    /// </summary>
    public partial class DateTimeFormatPicker : UserControl, IDataErrorInfo
    {
        /// <summary>
        /// Gets the list of ISO8601 and culture specific date time format that displays the date only.
        /// </summary>
        public ReadOnlyObservableCollection<string> DateFormatsList
        {
            get; private set;
        }

        /// <summary>
        /// Gets the list of ISO8601 and culture specific date time format that displays the time only.
        /// </summary>
        public ReadOnlyObservableCollection<string> TimeFormatsList
        {
            get; private set;
        }

        /// <summary>
        /// List of custom format that are used in LN instead of standard displays, such as 12 hours in AM / PM or other custom formats..
        /// </summary>
        public System.Collections.Generic.IList<string> CustomDateFormats { get; private set; }

        /// <summary>
        /// List of custom format that are used in LN instead of standard displays, such as 12 hours in AM / PM or other custom formats..
        /// </summary>
        public System.Collections.Generic.IList<string> CustomTimeFormats { get; private set; }

        /// <summary>
        /// Allowed time symbols: hour, AM/PM designator, seconds, minutes, fractions, and the
        /// separators comma, hyphen, colon, slash and space.
        /// </summary>
        static readonly string m_allowedTimeInputs = "Hhtsmf,-:/ ";
        /// <summary>
        /// Allowed date symbols: day, month and year, with the same separators.
        /// </summary>
        private string m_allowedDateInputs = "dMy,-:/ ";

        public static readonly DependencyProperty DateFormatProperty =
            DependencyProperty.Register("DateFormat", typeof(string), typeof(DateTimeFormatPicker),
                                        new PropertyMetadata("MM-dd-yyyy", OnPropertyDateFormatChanged));

        public static readonly DependencyProperty DateFormatExampleProperty =
            DependencyProperty.Register("DateFormatExample", typeof(string), typeof(DateTimeFormatPicker),
                                        new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty ShowDateFormatProperty =
           DependencyProperty.Register("ShowDateFormat", typeof(bool), typeof(DateTimeFormatPicker),
                                       new PropertyMetadata(true));

        public static readonly DependencyProperty ShowTimeFormatProperty =
            DependencyProperty.Register("ShowTimeFormat", typeof(bool), typeof(DateTimeFormatPicker),
                                        new PropertyMetadata(true));

        public static readonly DependencyProperty ShowAnnotationProperty =
            DependencyProperty.Register("ShowAnnotation", typeof(bool), typeof(DateTimeFormatPicker),
                                        new PropertyMetadata(true));

        public static readonly DependencyProperty TimeFormatProperty =
            DependencyProperty.Register("TimeFormat", typeof(string), typeof(DateTimeFormatPicker),
                                        new PropertyMetadata("hh:mm:ss", OnPropertyTimeFormatChanged));

        public static readonly DependencyProperty TimeFormatExampleProperty =
            DependencyProperty.Register("TimeFormatExample", typeof(string), typeof(DateTimeFormatPicker),
                                        new PropertyMetadata(string.Empty));

        public string DateFormatExample
        {
            get { return (string)GetValue(DateFormatExampleProperty); }
            set
            {
                SetValue(DateFormatExampleProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the date format.
        /// </summary>
        /// <value>The date format.</value>
        public string DateFormat
        {
            get { return (string)GetValue(DateFormatProperty); }
            set
            {
                SetValue(DateFormatProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to display the date format picker.
        /// </summary>
        /// <value><c>true</c> if to display date format picker; otherwise, <c>false</c>.</value>
        public bool ShowDateFormat
        {
            get { return (bool)GetValue(ShowDateFormatProperty); }
            set
            {
                SetValue(ShowDateFormatProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to display the time format picker.
        /// </summary>
        /// <value><c>true</c> if to display time format picker; otherwise, <c>false</c>.</value>
        public bool ShowTimeFormat
        {
            get
            {
                return (bool)GetValue(ShowTimeFormatProperty);
            }
            set
            {
                SetValue(ShowTimeFormatProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to display the annotation hint.
        /// </summary>
        /// <value><c>true</c> if show annotation; otherwise, <c>false</c>.</value>
        public bool ShowAnnotation
        {
            get
            {
                return (bool)GetValue(ShowAnnotationProperty);
            }
            set
            {
                SetValue(ShowAnnotationProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the time format.
        /// </summary>
        /// <value>The time format.</value>
        public string TimeFormat
        {
            get { return (string)GetValue(TimeFormatProperty); }
            set
            {
                SetValue(TimeFormatProperty, value);
            }
        }

        public string TimeFormatExample
        {
            get { return (string)GetValue(TimeFormatExampleProperty); }
            set
            {
                SetValue(TimeFormatExampleProperty, value);
            }
        }

        private static void OnPropertyDateFormatChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DateTimeFormatPicker format = d as DateTimeFormatPicker;
            if (format != null)
            {
                format.OnDateFormatChanged();
            }
        }

        private static void OnPropertyTimeFormatChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DateTimeFormatPicker format = d as DateTimeFormatPicker;
            if (format != null)
            {
                format.OnTimeFormatChanged();
            }
        }

        private readonly ObservableCollection<string> m_dateFormatsList = new ObservableCollection<string>();
        private readonly ObservableCollection<string> m_timeFormatsList = new ObservableCollection<string>();

        public DateTimeFormatPicker()
        {
            DateFormatsList = new ReadOnlyObservableCollection<string>(m_dateFormatsList);
            TimeFormatsList = new ReadOnlyObservableCollection<string>(m_timeFormatsList);
            // Both custom lists start empty; callers fill them to let extra formats pass without
            // checks.
            CustomDateFormats = new System.Collections.Generic.List<string>();
            CustomTimeFormats = new System.Collections.Generic.List<string>();
            // The lists are filled before InitializeComponent so that bindings built from the XAML
            // already see the entries.
            Initialize();
            InitializeComponent();
            OnDateFormatChanged();
            OnTimeFormatChanged();
        }

        /// <summary>
        /// Initialize date and time format lists.
        /// </summary>
        private void Initialize()
        {
            // Clearing first lets this run again without duplicating entries.
            m_timeFormatsList.Clear();
            m_dateFormatsList.Clear();
            char[] dateSpecifiers = new[] { 'd', 'D', 'y', 'm' };
            char[] timeSpecifiers = new[] { 't', 'T' };

            //  Find all the date and time formats based on the invariant culture
            foreach (var c in dateSpecifiers)
            {
                // Patterns come from the invariant culture, so the lists do not change with the
                // user's regional settings; lowercase 'm' gives the month-day patterns.
                string[] dates = DateTimeFormatInfo.InvariantInfo.GetAllDateTimePatterns(c);
                foreach (string format in dates)
                {
                    m_dateFormatsList.Add(format);
                }
            }

            // Only short and long time patterns are listed.
            foreach (var c in timeSpecifiers)
            {
                string[] times = DateTimeFormatInfo.InvariantInfo.GetAllDateTimePatterns(c);
                foreach (string format in times)
                {
                    m_timeFormatsList.Add(format);
                }
            }
        }

        private void OnDateFormatChanged()
        {
            bool isValid = false;
            string result = string.Empty;
            try
            {
                // A null or empty format leaves isValid false, so the example shows the error
                // text.
                if (!string.IsNullOrEmpty(DateFormat))
                {
                    // The trailing space makes a one-character pattern such as "d" a custom
                    // pattern instead of a standard format specifier, so ToString and ParseExact
                    // read each letter as a field; the space is also in the allowed set, so
                    // ValidateInput still accepts it.
                    string dateFormat = DateFormat + " ";
                    if (CustomDateFormats.Contains(DateFormat))
                    {
                        // Custom formats skip every check, so result stays empty and the example
                        // shows an empty string rather than a sample.
                        isValid = true;
                    }
                    else
                    {
                        // The pattern must survive a round trip: formatting the current time and
                        // parsing it back with the same pattern throws for patterns that cannot be
                        // read back, which ends in the catch and shows the error text.
                        result = DateTime.Now.ToString(dateFormat, CultureInfo.InvariantCulture);
                        var checkDate = DateTime.ParseExact(result, dateFormat, CultureInfo.InvariantCulture);
                        // Only the characters in m_allowedDateInputs may appear, so a pattern with
                        // quoted literals, escapes or time fields is rejected even when the round
                        // trip succeeds.
                        if (!ValidateInput(m_allowedDateInputs, dateFormat))
                            throw new FormatException();
                        isValid = true;
                    }
                }
            }
            catch
            {
                // conversion failed
            }
            finally
            {
                // Runs after both success and failure, so the example always reflects the latest
                // DateFormat: the formatted sample, or the localized error text.
                DateFormatExample = isValid ? result : TLanguage.GetString(7578);
            }
        }

       
        private void OnTimeFormatChanged()
        {
            bool isValid = false;
            string result = string.Empty;
            try
            {
                if (!string.IsNullOrEmpty(TimeFormat))
                {
                    // Same trailing-space rule as the date pattern, so single letters such as "t"
                    // are read as custom fields.
                    string timeFormat = TimeFormat + " ";
                    if (CustomTimeFormats.Contains(TimeFormat))
                    {
                        isValid = true;
                    }
                    else
                    {
                        result = DateTime.Now.ToString(timeFormat, CultureInfo.InvariantCulture);
                        var checkTime = DateTime.ParseExact(result, timeFormat, CultureInfo.InvariantCulture);
                        // Time patterns may use only H, h, t, s, m, f and the separators in
                        // m_allowedTimeInputs.
                        if (!ValidateInput(m_allowedTimeInputs, timeFormat))
                            throw new FormatException();
                        isValid = true;
                    }
                }
            }
            catch
            {
                // Wrong Format - parse error
            }
            finally
            {
                // The example always refreshes, showing the error text on any failure or when
                // TimeFormat is null or empty.
                TimeFormatExample = isValid ? result : TLanguage.GetString(7578);
            }
        }

        #region IDataErrorInfo Members

        public string Error
        {
            // No object-level error is reported; errors come only per property through the
            // indexer.
            get { return null; }
        }

        /// <summary>
        /// Gets a the error message for this object at the specified column or property.
        /// </summary>
        /// <value></value>
        /// <returns>The error message for the property. The default is null.</returns>
        public string this[string propertyName]
        {
            get
            {
                // Any property name other than TimeFormat is checked as the date pattern; the
                // trailing space matches the pattern used in the change handlers.
                string inputs = propertyName == TimeFormatProperty.Name ? TimeFormat + " " : DateFormat + " ";
                // Validate property and return a string if it is invalid
                // Return null if the property is valid
                try
                {
                    // The lookup uses the unpadded pattern, as in the change handlers; && binds
                    // tighter than ||, so each name pairs with its own list.
                    if (propertyName == DateFormatProperty.Name && !CustomDateFormats.Contains(DateFormat) ||
                        propertyName == TimeFormatProperty.Name && !CustomTimeFormats.Contains(TimeFormat))
                    {
                        var result = DateTime.Now.ToString(inputs, CultureInfo.InvariantCulture);
                        var checkDate = DateTime.ParseExact(result, inputs, CultureInfo.InvariantCulture);

                        // This compares the padded pattern with the date pattern, so when
                        // DateFormat and TimeFormat hold the same text, the date symbols are
                        // checked even for the TimeFormat property.
                        if (inputs == DateFormat + " ")
                        {
                            if (!ValidateInput(m_allowedDateInputs, inputs))
                                throw new FormatException();
                        }
                        else
                        {
                            if (!ValidateInput(m_allowedTimeInputs, inputs))
                                throw new FormatException();
                        }
                    }
                }
                catch
                {
                    // Any failure reports the same localized message that the example shows.
                    return TLanguage.GetString(7578);
                }
                
                // Null means no error for WPF validation.
                return null;
            }
        }

        #endregion

        /// <summary>
        /// Returns true only when every character of format occurs in allowedInputs; for example
        /// "dd/MM/yyyy " passes for dates, while "dd.MM.yyyy " fails on the dot.
        /// </summary>
        private bool ValidateInput(string allowedInputs, string format)
        {
            // An empty or blank pattern is rejected, so a pattern made only of spaces or
            // separators cannot pass as blank.
            if (string.IsNullOrWhiteSpace(format))
                return false;
            foreach (var character in format)
            {
                if (!allowedInputs.Contains(character.ToString(CultureInfo.InvariantCulture)))
                    return false;
            }

            return true;
        }
    }
}
