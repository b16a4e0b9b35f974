/*
 * Lets a user enter a time span in a WPF dialog window. The caption, four flags for showing the
 * day, hour, minute and second parts, and the value itself are dependency properties, so XAML
 * bindings can read and update them. A caller sets these, opens the window with ShowDialog, and
 * reads TimeSpan once the result is true.
 */
using System;
using System.Windows;

namespace Lantedor.Platform.Windows.Controls.Dialogs
{
    /// <summary>
    /// Interaction logic for TimeSpanPickerDlg.xaml
    /// </summary>
    public partial class TimeSpanPickerDlg : WorkspaceWindow
    {
        /// <summary>
        /// No default is given, so FieldName stays null until a caller sets it.
        /// </summary>
        public static readonly DependencyProperty FieldNameProperty = DependencyProperty.Register("FieldName", typeof(string), typeof(TimeSpanPickerDlg));
        public string FieldName
        {
            get => (string)GetValue(FieldNameProperty);
            set => SetValue(FieldNameProperty, value);
        }

        public TimeSpanPickerDlg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each Show flag defaults to true, so all four parts appear unless a caller turns one off.
        /// </summary>
        public static readonly DependencyProperty ShowDaysProperty = DependencyProperty.Register("ShowDays", typeof(bool), typeof(TimeSpanPickerDlg), new PropertyMetadata(true));
        public bool ShowDays
        {
            get => (bool)GetValue(ShowDaysProperty);
            set => SetValue(ShowDaysProperty, value);
        }

        public static readonly DependencyProperty ShowHoursProperty = DependencyProperty.Register("ShowHours", typeof(bool), typeof(TimeSpanPickerDlg), new PropertyMetadata(true));
        public bool ShowHours
        {
            get => (bool)GetValue(ShowHoursProperty);
            set => SetValue(ShowHoursProperty, value);
        }

        public static readonly DependencyProperty ShowMinutesProperty = DependencyProperty.Register("ShowMinutes", typeof(bool), typeof(TimeSpanPickerDlg), new PropertyMetadata(true));
        public bool ShowMinutes
        {
            get => (bool)GetValue(ShowMinutesProperty);
            set => SetValue(ShowMinutesProperty, value);
        }

        public static readonly DependencyProperty ShowSecondsProperty = DependencyProperty.Register("ShowSeconds", typeof(bool), typeof(TimeSpanPickerDlg), new PropertyMetadata(true));
        public bool ShowSeconds
        {
            get => (bool)GetValue(ShowSecondsProperty);
            set => SetValue(ShowSecondsProperty, value);
        }

        /// <summary>
        /// Starts at TimeSpan.Zero when the caller supplies no initial value.
        /// </summary>
        public static readonly DependencyProperty TimeSpanProperty = DependencyProperty.Register("TimeSpan", typeof(TimeSpan), typeof(TimeSpanPickerDlg), new PropertyMetadata(TimeSpan.Zero));
        public TimeSpan TimeSpan
        {
            get => (TimeSpan)GetValue(TimeSpanProperty);
            set => SetValue(TimeSpanProperty, value);
        }

        private void OnButtonApplyClick(object sender, RoutedEventArgs e)
        {
            // Makes ShowDialog return true and closes the window; this assignment throws if the
            // window was opened with Show instead.
            DialogResult = true;
            this.Close();
        }
    }
}
