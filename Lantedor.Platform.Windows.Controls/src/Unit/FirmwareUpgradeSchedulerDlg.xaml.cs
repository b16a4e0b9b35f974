/*
 * A dialog that turns a list of unit GUIDs into the units to upgrade and sets up the firmware
 * upgrade options and schedule for them; the converters below turn that unit list into display
 * text and an enabled flag. Initialize(workspace, ids) first runs the base setup, then builds
 * Units, and then runs the helpers that read the first unit: recommended firmware, file filter,
 * downstream option and version warning. Changes to IsSpecificTimeActive or SpecificTime both
 * recompute CurrentDate and UpgradeTime. The converters cast their input to List<IBOUnit>, so
 * Units must hold that concrete type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Windows.Controls;
using Lantedor.Windows.Data.Converters;

namespace Lantedor.Platform.Windows.Controls.Unit
{
    public partial class FirmwareUpgradeSchedulerDlg : FirmwareUpgradeDialogBase
    {
        /// <summary>Static dependency property for <see cref="Units"/>.</summary>
        public static readonly DependencyProperty UnitsProperty = DependencyProperty.Register("Units", typeof(IList), typeof(FirmwareUpgradeSchedulerDlg), new PropertyMetadata(new List<IBOUnit>()));

        /// <summary>Static dependency property for <see cref="CurrentDate"/>.</summary>
        public static readonly DependencyProperty CurrentDateProperty = DependencyProperty.Register("CurrentDate", typeof(DateTime), typeof(FirmwareUpgradeSchedulerDlg), new PropertyMetadata(DateTime.Now));

        /// <summary>Static dependency property for <see cref="ShowAdvanced"/>.</summary>
        public static readonly DependencyProperty ShowAdvancedProperty = DependencyProperty.Register("ShowAdvanced", typeof(bool), typeof(FirmwareUpgradeSchedulerDlg), new PropertyMetadata(false));

        /// <summary>Static dependency property for <see cref="IsSpecificTimeActive"/>.</summary>
        public static readonly DependencyProperty IsSpecificTimeActiveProperty = DependencyProperty.Register("IsSpecificTimeActive", typeof(bool), typeof(FirmwareUpgradeSchedulerDlg), new PropertyMetadata(false, OnPropertyIsSpecificTimeActiveChanged));

        /// <summary>Static dependency property for <see cref="SpecificTime"/>.</summary>
        public static readonly DependencyProperty SpecificTimeProperty = DependencyProperty.Register("SpecificTime", typeof(DateTime), typeof(FirmwareUpgradeSchedulerDlg), new PropertyMetadata(DateTime.Now, OnPropertySpecificTimeChanged));

        /// <summary>Static dependency property for <see cref="UpgradeTime"/>.</summary>
        public static readonly DependencyProperty UpgradeTimeProperty = DependencyProperty.Register("UpgradeTime", typeof(DateTime), typeof(FirmwareUpgradeSchedulerDlg), new PropertyMetadata(DateTime.Now));

        /// <summary>Static dependency property for <see cref="IsUpgradeDownstreamActive"/>.</summary>
        public static readonly DependencyProperty IsUpgradeDownstreamActiveProperty = DependencyProperty.Register("IsUpgradeDownstreamActive", typeof(bool), typeof(FirmwareUpgradeSchedulerDlg), new PropertyMetadata(false));

        /// <summary>Static dependency property for <see cref="ShowUpgradeDownstream"/>.</summary>
        public static readonly DependencyProperty ShowUpgradeDownstreamProperty = DependencyProperty.Register("ShowUpgradeDownstream", typeof(bool), typeof(FirmwareUpgradeSchedulerDlg), new PropertyMetadata(false));

        /// <summary>Static dependency property for <see cref="ShowSupplementaryUpgradeWarning"/>.</summary>
        public static readonly DependencyProperty ShowSupplementaryUpgradeWarningProperty = DependencyProperty.Register("ShowSupplementaryUpgradeWarning", typeof(bool), typeof(FirmwareUpgradeSchedulerDlg), new PropertyMetadata(false));
        private static readonly Style LabelHintWarning = (Style)Application.Current.Resources["LabelHintWarning"];

        /// <summary>
        /// Gets and sets the list of Units to upgrade
        /// </summary>
        public IList<IBOUnit> Units
        {
            // The default value is a single List<IBOUnit> created when the property is registered,
            // so every dialog shares that instance until Units is assigned.
            get => (IList<IBOUnit>)GetValue(UnitsProperty);
            set => SetValue(UnitsProperty, value);
        }

        /// <summary>
        /// Gets and sets the date to display on the UI
        /// </summary>
        public DateTime CurrentDate
        {
            get => (DateTime)GetValue(CurrentDateProperty);
            set => SetValue(CurrentDateProperty, value);
        }

        /// <summary>List of Units GUId to upgrade</summary>
        public List<Guid> EntityGuids { get; set; }

        /// <summary>
        /// Gets and sets whether Advanced options are visible
        /// </summary>
        public bool ShowAdvanced
        {
            get => (bool)GetValue(ShowAdvancedProperty);
            set => SetValue(ShowAdvancedProperty, value);
        }

        /// <summary>
        /// Gets and sets whether SpecificTime option is enabled.
        /// </summary>
        public bool IsSpecificTimeActive
        {
            get => (bool)GetValue(IsSpecificTimeActiveProperty);
            set => SetValue(IsSpecificTimeActiveProperty, value);
        }

        /// <summary>
        /// Gets and sets the specific time of the upgrade.
        /// </summary>
        public DateTime SpecificTime
        {
            get => (DateTime)GetValue(SpecificTimeProperty);
            set => SetValue(SpecificTimeProperty, value);
        }

        /// <summary>
        /// Gets and sets the time at which the upgrade is done.
        /// </summary>
        public DateTime UpgradeTime
        {
            get => (DateTime)GetValue(UpgradeTimeProperty);
            set => SetValue(UpgradeTimeProperty, value);
        }

        /// <summary>
        /// Gets and sets whether Upgrade Downstream is shown
        /// </summary>
        public bool ShowUpgradeDownstream
        {
            get => (bool)GetValue(ShowUpgradeDownstreamProperty);
            set => SetValue(ShowUpgradeDownstreamProperty, value);
        }

        /// <summary>
        /// Gets and sets whether Upgrade Downstream is active
        /// </summary>
        public bool IsUpgradeDownstreamActive
        {
            get => (bool)GetValue(IsUpgradeDownstreamActiveProperty);
            set => SetValue(IsUpgradeDownstreamActiveProperty, value);
        }

        /// <summary>
        /// Gets and sets whether Supplementary Upgrade Warning is displayed.
        /// </summary>
        public bool ShowSupplementaryUpgradeWarning
        {
            get => (bool)GetValue(ShowSupplementaryUpgradeWarningProperty);
            set => SetValue(ShowSupplementaryUpgradeWarningProperty, value);
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public FirmwareUpgradeSchedulerDlg()
        {
            InitializeComponent();
            // The registered DateTime defaults were evaluated once, at registration, so the
            // constructor refreshes them to the current time.
            CurrentDate = DateTime.Now;
            // When this differs from the registered default, the change callback runs and
            // recomputes CurrentDate and UpgradeTime.
            SpecificTime = DateTime.Now;
        }

        /// <summary>
        /// Callback for <see cref="IsSpecificTimeActiveProperty"/> property change.
        /// </summary>
        private static void OnPropertyIsSpecificTimeActiveChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FirmwareUpgradeSchedulerDlg ctrl)
            {
                ctrl.OnIsSpecificTimeActiveChanged();
            }
        }

        /// <summary>
        /// Callback for <see cref="SpecificTimeProperty"/> property change.
        /// </summary>
        private static void OnPropertySpecificTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FirmwareUpgradeSchedulerDlg ctrl)
            {
                // Editing SpecificTime reuses the same handler, so UpgradeTime follows the edited
                // time while the specific-time option is on.
                ctrl.OnIsSpecificTimeActiveChanged();
            }
        }

        /// <summary>
        /// Handler for <see cref="IsSpecificTimeActive"/> property change.
        /// </summary>
        private void OnIsSpecificTimeActiveChanged()
        {
            DateTime newTime = DateTime.Now;
            // Seconds and fractions are dropped: a time of 14:32:47.5 becomes 14:32:00 on the same
            // day.
            CurrentDate = new DateTime(newTime.Year, newTime.Month, newTime.Day, newTime.Hour, newTime.Minute, 0);
            // With the option on, the upgrade runs at SpecificTime; with it off, it runs at the
            // current minute from the line above.
            UpgradeTime = IsSpecificTimeActive ? SpecificTime : CurrentDate;
        }

        /// <summary>
        /// Handler for advanced options hyperlink click.
        /// </summary>
        private void OnAdvancedOptionsClicked(object sender, RoutedEventArgs e)
        {
            ShowAdvanced = !ShowAdvanced;
        }

        /// <summary>
        /// Initialize <see cref="FirmwareUpgradeSchedulerDlg"/>
        /// </summary>
        /// <param name="workspace">Workspace instance.</param>
        /// <param name="ids">Unit guids.</param>
        public void Initialize(IWorkspace workspace, List<Guid> ids)
        {
            // The base initialization runs first; Proxy and Workspace, used below, are read only
            // after it.
            Initialize(workspace);

            // EntityGuids keeps the ids exactly as passed, including duplicates and ids that do
            // not resolve, while Units holds only the resolved units.
            EntityGuids = ids;

            // Get list of units.
            var units = new List<IBOUnit>();
            // A null ids list throws here, because foreach over null throws.
            foreach (Guid guid in ids)
            {
                var unit = Proxy.EntityManager.GetEntity<IBOUnit>(guid);
                // Unresolved ids and repeats are skipped. For example, ids [A, B, A] where B does
                // not resolve give Units [A].
                if (unit != null && !units.Contains(unit))
                {
                    units.Add(unit);
                }
            }

            // Units is assigned only once the list is complete, and every step below reads it.
            Units = units;
            IUnitExtensionService unit_extension_service = Workspace.Services.Get<IUnitExtensionService>();
            if (unit_extension_service != null && Units.Count > 0)
            {
                // Only the first unit's manufacturer selects the icon.
                ManufacturerIcon = unit_extension_service.GetIcon(Units[0].Manufacturer);
            }

            // With an empty Units list, the recommended-firmware lookup gets the default
            // EntityType and null strings.
            LoadRecommendedFirmware();
            SetFileFilter();
            InitializeUpgradeDownstream();
            InitializeSupplementaryWarning();
        }

        private void InitializeUpgradeDownstream()
        {
            // When Units is null or empty, both downstream flags keep their current values.
            if (Units != null && Units.Count > 0)
            {
                bool is_access_unit = Units[0] is IBOAccessControlUnit;
                // The downstream upgrade is on only when the first unit is an access control unit
                // whose Model exactly matches one of the two listed strings. The option is always
                // hidden.
                IsUpgradeDownstreamActive = is_access_unit && (Units[0].Model is "Edge EH400" or "V2000");
                ShowUpgradeDownstream = false;
            }
        }

        private void InitializeSupplementaryWarning()
        {
            if (Units != null && Units.Any())
            {
                bool is_access_unit = Units[0] is IBOAccessControlUnit;
                if (is_access_unit)
                {
                    // Every unit is checked, not just the first. A version such as "10.2.1" turns
                    // the warning on, while "9.8" or an unparsable string does not. When the first
                    // unit is not an access control unit, the flag stays false.
                    ShowSupplementaryUpgradeWarning = Units.Any(x => !string.IsNullOrEmpty(x.FirmwareVersion) && Version.TryParse(x.FirmwareVersion, out Version version) && version.Major == 10);
                }
            }
        }

        private void SetFileFilter()
        {
            // Restrict to proper firmware file depending on controller type.
            string file_filter = "";

            if (Units != null && Units.Count > 0)
            {
                // Only the first unit decides the filter: a PowerNet access control unit allows
                // .sfw and .smc files, and any other unit allows .rpm files. The strings use the
                // file-dialog "description|patterns" form.
                if (Units[0] is IBOAccessControlUnit unit_access && unit_access.AccessControlUnitType == AccessControlUnitType.PowerNet)
                {
                    file_filter = "Firmware (*.sfw, *.smc)|*.sfw;*.smc";
                }
                else
                {
                    file_filter = "Firmware (*.rpm)|*.rpm";
                }
            }

            // When Units is null or empty, the filter is left as an empty string.
            FileFilter = file_filter;
        }

        private void LoadRecommendedFirmware()
        {
            var unit = Units.FirstOrDefault();
            // The null-conditionals handle an empty list. A null Units throws at FirstOrDefault.
            LoadRecommendedFirmware(unit?.Type ?? default(EntityType), unit?.Manufacturer, unit?.Model, unit?.FirmwareVersion);
        }
    }

    /// <summary>
    /// Converts the unit list to a title: an empty string for null or empty, the unit's name for
    /// one unit, and the count followed by a localized string for several, e.g. "3 " plus that
    /// string.
    /// </summary>
    internal class UnitsToNameConverter : OneWayValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any value that is not a List<IBOUnit> throws InvalidCastException here.
            var units = (List<IBOUnit>)value; // IList is unsupported as Source type.
            if (units == null || units.Count == 0)
            {
                return string.Empty;
            }
            if (units.Count == 1)
            {
                return units[0].Name;
            }
            return units.Count + " " + TLanguage.GetString(13390);
        }
    }

    internal class UnitsToDetailsConverter : OneWayValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var units = (List<IBOUnit>)value; // IList is unsupported as Source type.
            // Covers null as well, because null != 1 is true. Only a single unit yields its
            // physical address; zero or several units yield null.
            if (units?.Count != 1)
            {
                return null;
            }
            return units[0].PhysicalAddress;
        }
    }

    /// <summary>
    /// Converts the unit list to a version label: an empty string for none, the shared version when
    /// all units agree, and a localized string when they differ.
    /// </summary>
    internal class UnitsToVersionConverter : OneWayValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var units = (List<IBOUnit>)value; // IList is unsupported as Source type.

            if (units == null || units.Count == 0)
            {
                return string.Empty;
            }

            if (units.Count == 1)
            {
                return units[0].FirmwareVersion;
            }

            string firstFirmwareVersion = units.First().FirmwareVersion;

            // The comparison is ordinal string equality, so "1.2" and "1.2.0" count as different.
            // For example, ["1.2", "1.2", "1.3"] returns the localized string.
            if (!units.All(x => x.FirmwareVersion == firstFirmwareVersion))
            {
                return TLanguage.GetString(13389);
            }

            return firstFirmwareVersion;
        }
    }

    internal class UnitTypeCanUpgradeConverter : OneWayMultiValueConverter
    {
        public override object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Expects three bindings in this order: the unit list, the firmware string and the
            // advanced flag. Any other count returns false.
            if (values is {Length: 3})
            {
                if (((List<IBOUnit>)values[0]).Count <= 0)
                {
                    return false;
                }

                string manufacturer = ((List<IBOUnit>)values[0])[0].Manufacturer;
                string firmware = (string) values[1];
                bool showAdvanced = (bool) values[2];

                // The result is true only when the unit list is non-empty and the firmware string
                // is non-empty.
                return !string.IsNullOrEmpty(firmware);
            }

            return false;
        }
    }
}
