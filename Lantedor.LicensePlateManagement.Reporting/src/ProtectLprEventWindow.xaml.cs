/*
 * Lets the user choose when protection of an LPR event expires: never, after Quanta units of
 * TimeUnit from now, or at the end of a picked day. The three mode flags IsIndefinite, IsRelative
 * and IsAbsolute are dependency properties, and the window is its own DataContext so bindings
 * resolve against them. Editing Quanta or TimeUnit switches the mode to relative, and editing the
 * date picker switches it to absolute, except while the constructor is loading the XAML. The OK
 * command is enabled only for an expiry in the future; executing it stores ProtectionExpiration
 * and sets DialogResult to true, so callers read that property after the dialog returns.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using Lantedor.Windows.Controls;
using Lantedor.Platform.Windows.Controls;
using Lantedor.Utils;
using Lantedor.Platform;

namespace Lantedor.Synergis.Reporting.AutoVu
{
    /// <summary>
    /// Interaction logic for ProtectLprEventWindow.xaml
    /// </summary>
    public partial class ProtectLprEventWindow : WorkspaceWindow
    {
        /// <summary>
        /// Registered under the name TimeUnit, the name of its CLR wrapper; it defaults to Months
        /// and shares its change callback with Quanta, so editing either one selects relative mode.
        /// </summary>
        public static readonly DependencyProperty ComboTimeUnitProperty = DependencyProperty.Register(
            "TimeUnit",
            typeof(RelativeTimeUnit),
            typeof(ProtectLprEventWindow),
            new PropertyMetadata(RelativeTimeUnit.Months, OnPropertyTimeUnitOrQuantaChanged));

        public static readonly DependencyProperty IsAbsoluteProperty = DependencyProperty.Register(
            "IsAbsolute",
            typeof(bool),
            typeof(ProtectLprEventWindow),
            new PropertyMetadata(false));

        /// <summary>
        /// Defaults to true, so a newly opened dialog starts with indefinite protection selected.
        /// </summary>
        public static readonly DependencyProperty IsIndefiniteProperty = DependencyProperty.Register(
            "IsIndefinite",
            typeof(bool),
            typeof(ProtectLprEventWindow),
            new PropertyMetadata(true));

        public static readonly DependencyProperty IsRelativeProperty = DependencyProperty.Register(
            "IsRelative",
            typeof(bool),
            typeof(ProtectLprEventWindow),
            new PropertyMetadata(false));

        /// <summary>
        /// With the Months default for TimeUnit, the initial relative choice is 30 months.
        /// </summary>
        public static readonly DependencyProperty QuantaProperty = DependencyProperty.Register(
            "Quanta",
            typeof(int),
            typeof(ProtectLprEventWindow),
            new PropertyMetadata(QuantaDefault, OnPropertyTimeUnitOrQuantaChanged));

        public bool IsAbsolute
        {
            get { return (bool)GetValue(IsAbsoluteProperty); }
            set { SetValue(IsAbsoluteProperty, value); }
        }

        public bool IsIndefinite
        {
            get { return (bool)GetValue(IsIndefiniteProperty); }
            set { SetValue(IsIndefiniteProperty, value); }
        }

        public bool IsRelative
        {
            get { return (bool)GetValue(IsRelativeProperty); }
            set { SetValue(IsRelativeProperty, value); }
        }

        public int Quanta
        {
            get { return (int)GetValue(QuantaProperty); }
            set { SetValue(QuantaProperty, value); }
        }

        public RelativeTimeUnit TimeUnit
        {
            get { return (RelativeTimeUnit)GetValue(ComboTimeUnitProperty); }
            set { SetValue(ComboTimeUnitProperty, value); }
        }

        private DateTime AbsoluteDate { get; set; }
        /// <summary>
        /// Set by a static initializer, so it is fixed once, to one day after the type is first
        /// used, and is not recomputed for each window.
        /// </summary>
        public static DateTime MinimumAllowedDate { get; } = DateTime.Now.AddDays(1);

        private const int QuantaDefault = 30;
        /// <summary>
        /// True only while the constructor runs InitializeComponent, so callbacks raised by initial
        /// values do not change the selected mode.
        /// </summary>
        private readonly bool m_isInitializing;

        /// <summary>
        /// DateTime.MaxValue stands for protection with no end; the value stays so if the dialog is
        /// closed without OK.
        /// </summary>
        public DateTime ProtectionExpiration { get; private set; } = DateTime.MaxValue;

        public ObservableCollection<RelativeTimeUnit> TimeUnits { get; } = new ObservableCollection<RelativeTimeUnit>
        {
            RelativeTimeUnit.Minutes,
            RelativeTimeUnit.Hours,
            RelativeTimeUnit.Days,
            RelativeTimeUnit.Months
        };

        public ProtectLprEventWindow()
        {
            m_isInitializing = true;
            CanMinimize = false;
            DataContext = this;
            InitializeComponent();
            m_isInitializing = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                AbsoluteDatePicker?.Dispose();
            }

            base.Dispose(disposing);
        }

        private static void OnPropertyTimeUnitOrQuantaChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            (dependencyObject as ProtectLprEventWindow)?.OnTimeUnitOrQuantaChanged();
        }

        private void OnCloseExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            Close();
        }

        private void OnOkCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                // && binds tighter than ||, so OK is enabled for indefinite mode, for relative
                // mode when the added span ends after now (a Quanta of 0 or less fails), or for
                // absolute mode when the picked date is later than now in UTC. Any
                // ArgumentOutOfRangeException, such as one from a sum outside the DateTime range,
                // disables OK.
                e.CanExecute = IsIndefinite
                               || IsRelative && TimeHelper.Add(DateTime.UtcNow, TimeUnit, Quanta) > DateTime.UtcNow
                               || IsAbsolute && AbsoluteDate.ToUniversalTime() > DateTime.UtcNow;
            }
            catch (ArgumentOutOfRangeException)
            {
                e.CanExecute = false;
            }
            
        }

        private void OnOkExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (IsIndefinite)
            {
                ProtectionExpiration = DateTime.MaxValue;
            }
            else if (IsRelative)
            {
                ProtectionExpiration = TimeHelper.Add(DateTime.UtcNow, TimeUnit, Quanta);
            }
            else
            {
                // Reached whenever neither indefinite nor relative mode is set. Protection lasts
                // through the picked day: a picked time of 14:30 becomes 00:00 local time on the
                // next day, which is then converted to UTC.
                ProtectionExpiration = AbsoluteDate.Date.AddDays(1).ToUniversalTime();
            }

            DialogResult = true;
            Close();
        }

        private void OnTimeUnitOrQuantaChanged()
        {
            if (m_isInitializing)
            {
                return;
            }

            IsRelative = true;
            IsAbsolute = false;
        }

        private void DateTimePicker_OnValueChanged(object sender, EventArgs e)
        {
            if (sender is DateTimePicker datePicker)
            {
                // The date is recorded even during initialization; only the mode switch below is
                // suppressed.
                AbsoluteDate = datePicker.Value;
            }

            if (m_isInitializing)
            {
                return;
            }

            IsAbsolute = true;
            IsRelative = false;
        }
    }
}
