/*
 * Implements a WPF dialog for scheduling an upgrade of one or more units: the user picks a package
 * file, may choose a specific time, and confirms with OK. Initialize must run before the dialog is
 * used, because it sets the workspace that the browse handler reads services from and resolves the
 * passed ids into Units. The first unit in Units then decides the browse filter, whether the
 * main-controller option is available, and whether the chosen file goes through package
 * validation. Two change callbacks keep UpgradeTime equal to either SpecificTime or the current
 * minute, and two one-way converters reduce a list to one version string for display.
 */
using Lantedor.AccessControl.Interfaces.Services;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Interfaces.CopyConfig;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Windows.Controls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Lantedor.Platform.Windows.Controls.Unit
{
    /// <summary>
    /// Interaction logic for PlatformUpgradeSchedulerDlg.xaml
    /// </summary>
    public partial class PlatformUpgradeSchedulerDlg : WorkspaceWindow
    {
        /// <summary>
        /// The default list here is the one metadata default for every instance, so the dialog
        /// relies on Initialize to assign its own list.
        /// </summary>
        public static readonly DependencyProperty UnitsProperty = DependencyProperty.Register(nameof(Units), typeof(IList), typeof(PlatformUpgradeSchedulerDlg), new PropertyMetadata(new List<IBOUnit>()));
        /// <summary>
        /// Looked up once, when the type is first initialized, so Application.Current must exist
        /// and hold this key by then or the cast fails.
        /// </summary>
        private static readonly Style LabelHintWarning = (Style)Application.Current.Resources[@"LabelHintWarning"];
        public static readonly DependencyProperty CurrentDateProperty = DependencyProperty.Register(nameof(CurrentDate), typeof(DateTime), typeof(PlatformUpgradeSchedulerDlg), new PropertyMetadata(DateTime.Now));
        public static readonly DependencyProperty FilePathProperty = DependencyProperty.Register(nameof(FilePath), typeof(String), typeof(PlatformUpgradeSchedulerDlg), new PropertyMetadata(String.Empty));
        public static readonly DependencyProperty CanUseAdvancedProperty = DependencyProperty.Register(nameof(CanUseAdvanced), typeof(Boolean), typeof(PlatformUpgradeSchedulerDlg), new PropertyMetadata(true));
        public static readonly DependencyProperty ShowAdvancedProperty = DependencyProperty.Register(nameof(ShowAdvanced), typeof(Boolean), typeof(PlatformUpgradeSchedulerDlg), new PropertyMetadata(false));
        /// <summary>
        /// The change callback on this property and the one on SpecificTime are what recompute
        /// UpgradeTime and CurrentDate.
        /// </summary>
        public static readonly DependencyProperty IsSpecificTimeActiveProperty = DependencyProperty.Register(nameof(IsSpecificTimeActive), typeof(Boolean), typeof(PlatformUpgradeSchedulerDlg), new PropertyMetadata(false, OnPropertyIsSpecificTimeActiveChanged));
        public static readonly DependencyProperty SpecificTimeProperty = DependencyProperty.Register(nameof(SpecificTime), typeof(DateTime), typeof(PlatformUpgradeSchedulerDlg), new PropertyMetadata(DateTime.Now, OnPropertySpecificTimeChanged));
        /// <summary>
        /// Derived value, written by OnIsSpecificTimeActiveChanged rather than by the user.
        /// </summary>
        public static readonly DependencyProperty UpgradeTimeProperty = DependencyProperty.Register(nameof(UpgradeTime), typeof(DateTime), typeof(PlatformUpgradeSchedulerDlg), new PropertyMetadata(DateTime.Now));
        public static readonly DependencyProperty IsVideoUnitProperty = DependencyProperty.Register(nameof(IsVideoUnit), typeof(Boolean), typeof(PlatformUpgradeSchedulerDlg), new PropertyMetadata(false));
        public static readonly DependencyProperty UpgradeMainControllerProperty = DependencyProperty.Register(nameof(UpgradeMainController), typeof(Boolean), typeof(PlatformUpgradeSchedulerDlg), new PropertyMetadata(false));
        public static readonly DependencyProperty UpgradeMainControllerAvailableProperty = DependencyProperty.Register(nameof(UpgradeMainControllerAvailable), typeof(Boolean), typeof(PlatformUpgradeSchedulerDlg), new PropertyMetadata(false));

        /// <summary>
        /// Reset to false on every browse and set to true only from a validation result, so it
        /// reflects the most recent file choice.
        /// </summary>
        public bool IsFirmwareUpgrade { get; private set; }

        /// <summary>
        /// Gets or sets the list of units.
        /// </summary>
        public IList<IBOUnit> Units
        {
            get { return (IList<IBOUnit>)GetValue(UnitsProperty); }
            set { SetValue(UnitsProperty, value); }
        }
        public DateTime CurrentDate
        {
            get { return (DateTime)GetValue(CurrentDateProperty); }
            set { SetValue(CurrentDateProperty, value); }
        }
        /// <summary>
        /// Keeps the ids exactly as passed, including ids that resolved to no unit and repeated
        /// ids, unlike Units.
        /// </summary>
        public List<Guid> EntityGuids { get; set; }
        public String FilePath
        {
            get { return (String)GetValue(FilePathProperty); }
            set { SetValue(FilePathProperty, value); }
        }
        public Boolean CanUseAdvanced
        {
            get { return (Boolean)GetValue(CanUseAdvancedProperty); }
            set { SetValue(CanUseAdvancedProperty, value); }
        }
        public Boolean ShowAdvanced
        {
            get { return (Boolean)GetValue(ShowAdvancedProperty); }
            set { SetValue(ShowAdvancedProperty, value); }
        }
        public Boolean IsSpecificTimeActive
        {
            get
            {
                return (Boolean)GetValue(IsSpecificTimeActiveProperty);
            }
            set
            {
                SetValue(IsSpecificTimeActiveProperty, value);
            }
        }
        public Boolean IsVideoUnit
        {
            get
            {
                return (Boolean)GetValue(IsVideoUnitProperty);
            }
            set
            {
                SetValue(IsVideoUnitProperty, value);
            }
        }
        public DateTime SpecificTime
        {
            get
            {
                return (DateTime)GetValue(SpecificTimeProperty);
            }
            set
            {
                SetValue(SpecificTimeProperty, value);
            }
        }
        public DateTime UpgradeTime
        {
            get
            {
                return (DateTime)GetValue(UpgradeTimeProperty);
            }
            set
            {
                SetValue(UpgradeTimeProperty, value);
            }
        }
        public Boolean UpgradeMainController
        {
            get
            {
                return (Boolean)GetValue(UpgradeMainControllerProperty);
            }
            set
            {
                SetValue(UpgradeMainControllerProperty, value);
            }
        }
        public Boolean UpgradeMainControllerAvailable
        {
            get
            {
                return (Boolean)GetValue(UpgradeMainControllerAvailableProperty);
            }
            set
            {
                SetValue(UpgradeMainControllerAvailableProperty, value);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlatformUpgradeSchedulerDlg"/> class.
        /// </summary>
        public PlatformUpgradeSchedulerDlg()
        {
            InitializeComponent();
            CurrentDate = DateTime.Now;
            // Assigning SpecificTime runs its change callback when the value differs from the
            // current one, which fills in CurrentDate and UpgradeTime.
            SpecificTime = DateTime.Now;
        }

        #region Initialize
        /// <summary>
        /// Ids whose entity lookup returns null are skipped, and a unit already in the list is not
        /// added twice. If any unit is a video unit, advanced options are turned off and
        /// IsVideoUnit is set; nothing here sets them back, so one video unit among many is enough.
        /// </summary>
        public void Initialize(IWorkspace workspace, List<Guid> ids)
        {
            base.Initialize(workspace);
            EntityGuids = ids;
            var units = new List<IBOUnit>();
            foreach (Guid guid in ids)
            {
                var entity = Proxy.EntityManager.GetEntity<IBOUnit>(guid);
                if (entity != null)
                {
                    if (entity is IBOVideoUnit)
                    {
                        CanUseAdvanced = false;
                        IsVideoUnit = true;
                    }
                    if (!units.Contains(entity))
                    {
                        units.Add(entity);
                    }
                }
            }
            // Assigned once at the end so bindings see the complete list rather than each
            // addition.
            Units = units;

            InitializeUpgradeMainController();
        }

        /// <summary>
        /// When Units is null or empty, both main-controller flags keep their defaults of false.
        /// Otherwise the upgrade is turned on, and the option is available unless the first unit's
        /// Manufacturer equals the literal compared below; later units are not checked.
        /// </summary>
        private void InitializeUpgradeMainController()
        {
            if (Units != null && Units.Count > 0)
            {
                UpgradeMainController = true;
                UpgradeMainControllerAvailable = Units[0].Manufacturer != "HID";
            }
        }
        #endregion Initialize

        private static void OnPropertyIsSpecificTimeActiveChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PlatformUpgradeSchedulerDlg ctl = d as PlatformUpgradeSchedulerDlg;
            if (ctl != null)
            {
                ctl.OnIsSpecificTimeActiveChanged();
            }
        }

        /// <summary>
        /// Routes to the same handler as the active flag, because UpgradeTime depends on both
        /// SpecificTime and IsSpecificTimeActive.
        /// </summary>
        private static void OnPropertySpecificTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PlatformUpgradeSchedulerDlg ctl = d as PlatformUpgradeSchedulerDlg;
            if (ctl != null)
            {
                ctl.OnIsSpecificTimeActiveChanged();
            }
        }

        /// <summary>
        /// Only the first unit decides the filter. An access-control controller from the
        /// manufacturer compared below gets a .bin filter when its extension descriptor reports
        /// subtype 7 and a .sfw/.smc filter otherwise. A video unit gets all files, and any other
        /// non-access-control unit gets .rpm. An access-control unit that fails the controller and
        /// manufacturer test, or an empty Units, leaves the filter empty.
        /// </summary>
        private void OnBrowseButtonClick(object sender, RoutedEventArgs e)
        {
            string filter = "";

            using (System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog())
            {
                openFileDialog.DefaultExt = ".rpm";

                bool isAxisUnit = false;
                if (Units != null && Units.Count > 0)
                {
                    if (Units[0] is IBOAccessControlUnit)
                    {
                        IBOAccessControlUnit accessUnit = Units[0] as IBOAccessControlUnit;
                        if (accessUnit.AccessControlUnitType == Lantedor.Synergis.Common.Config.Enumerations.AccessControlUnitType.Controller && accessUnit.Manufacturer.ToUpper().Equals("AXIS"))
                        {
                            var deviceExtensionDes = DeviceExtensionHelper.GetDescriptor(accessUnit.ExtensionType, accessUnit.SpecificExtensionXml);
                            // The null-conditional chain treats a missing descriptor or Core the
                            // same as any other subtype, so such units fall to the second filter.
                            if (deviceExtensionDes?.Core?.ExtensionSubType == 7)
                            {
                                isAxisUnit = true;
                                filter = "Firmware (*.bin)|*.bin";
                            }
                            else
                            {
                                filter = "Firmware (*.sfw, *.smc)|*.sfw;*.smc";
                            }
                        }
                    }
                    else if (Units[0] is IBOVideoUnit)
                    {
                        filter = "All files (*.*)|*.*";
                    }
                    else
                    {
                        filter = "Firmware (*.rpm)|*.rpm";
                    }
                }

                openFileDialog.Filter = string.Format(filter);
                openFileDialog.FilterIndex = 0;
                openFileDialog.RestoreDirectory = true;
                // Cleared before the dialog opens, so a cancelled or non-validated choice does not
                // keep the flag from an earlier browse.
                IsFirmwareUpgrade = false;

                if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Only the subtype-7 path validates the package; every other unit type accepts
                    // the selected file as is.
                    if (isAxisUnit)
                    {
                        var accessUnit = Units[0] as IBOAccessControlUnit;
                        var axisService = Workspace.Services.Get<IAxisUnitUpgradeService>();

                        // If the workspace has no such service, a failed result with a localized
                        // error is built instead, so the failure branch below still runs.
                        var validateResult = axisService?.ValidatePackage(openFileDialog.FileName, accessUnit.Model,
                            accessUnit.FirmwareVersion, accessUnit.PlatformVersion)
                            ?? new AxisUpgradePackageValidationResult()
                            {
                                Result = false,
                                ErrorText = TLanguage.GetString(17605)
                            };
                        // Copied before the Result check, because the warning title below and
                        // callers reading IsFirmwareUpgrade use it even when validation fails.
                        IsFirmwareUpgrade = validateResult.IsFirmwareUpgrade;
                        if (!validateResult.Result)
                        {
                            string title = validateResult.IsFirmwareUpgrade ? TLanguage.GetString(16670) : TLanguage.GetString(17606);
                            EmoMessageBox.Show(title, validateResult.ErrorText,
                                TLanguage.GetString(25), EmoMessageBoxImage.Warning, (Window)null, (ImageSource)null);

                            // Returns without touching FilePath, so a rejected package leaves the
                            // previous path in place.
                            e.Handled = true;
                            return;
                        }
                        FilePath = openFileDialog.FileName;
                    }
                    else
                    {
                        FilePath = openFileDialog.FileName;
                    }
                }
            }

            e.Handled = true;
        }

        private void OnCancelClicked(object sender, RoutedEventArgs e)
        {
            // Closes without setting DialogResult, so a modal ShowDialog call returns false.
            Close();
        }

        /// <summary>
        /// Takes the current time to the minute by dropping seconds, so 14:37:52 becomes 14:37:00.
        /// UpgradeTime then follows SpecificTime when a specific time is active and this rounded
        /// time otherwise.
        /// </summary>
        private void OnIsSpecificTimeActiveChanged()
        {
            DateTime date = DateTime.Now;
            CurrentDate = new DateTime(date.Year, date.Month, date.Day, date.Hour, date.Minute, 0);
            UpgradeTime = IsSpecificTimeActive ? SpecificTime : CurrentDate;
        }

        /// <summary>
        /// Toggles the advanced section and swaps the link text between two localized strings to
        /// match the new state.
        /// </summary>
        private void OnLinkShowHideClicked(object sender, RoutedEventArgs e)
        {
            ShowAdvanced = !ShowAdvanced;
            m_lnkShowHide.Text = ShowAdvanced
                ? TLanguage.GetString(4325)
                : TLanguage.GetString(5290);
        }

        private void OnOkClicked(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult to true is what lets the caller tell OK from Cancel after a
            // modal ShowDialog.
            DialogResult = true;
            Close();
        }
    }

    /// <summary>
    /// Reduces a list of units to one platform version. Null or empty gives an empty string, and a
    /// single unit gives its version or "-" when that is blank. For several units, ["1.2","1.2"]
    /// gives "1.2" while ["1.2","1.3"] gives a localized text.
    /// </summary>
    internal class AcUnitsToPlatformVersionConverter : Lantedor.Windows.Data.Converters.OneWayValueConverter
    {
        public override object Convert(object value, Type targetType,
                                       object parameter, System.Globalization.CultureInfo culture)
        {
            // A direct cast, so the bound value must be a List of IBOUnit or null; any other list
            // type throws here.
            var units = (List<IBOUnit>)value;
            if (units == null || units.Count == 0)
            {
                return String.Empty;
            }

            if (units.Count == 1)
            {
                if (!string.IsNullOrEmpty(units[0].PlatformVersion))
                {
                    return units[0].PlatformVersion;
                }

                return "-";
            }

            var unitFirstPlatformVersion = units.First().PlatformVersion;
            // Compares every unit with the first using string equality, so several units that all
            // lack a version are treated as matching and return that null.
            if (!units.All(x => x.PlatformVersion == unitFirstPlatformVersion))
            {
                return TLanguage.GetString(13389);
            }

            return unitFirstPlatformVersion;
        }
    }

    /// <summary>
    /// Works like the platform-version converter, but on firmware versions of upgrade items. A
    /// single item returns its FirmwareVersion unchanged, with no "-" substitute for a blank value.
    /// </summary>
    internal class VideoUnitToUpgradeItemsToVersionConverter : Lantedor.Windows.Data.Converters.OneWayValueConverter
    {
        public override object Convert(object value, Type targetType,
                                       object parameter, System.Globalization.CultureInfo culture)
        {
            var videoUnitToUpgradeItems = (List<VideoUnitToUpgradeItem>)value;
            if (videoUnitToUpgradeItems == null || videoUnitToUpgradeItems.Count == 0)
            {
                return String.Empty;
            }
            if (videoUnitToUpgradeItems.Count == 1)
            {
                return videoUnitToUpgradeItems[0].FirmwareVersion;
            }

            var videoUnitToUpgradeItemFirstVersion = videoUnitToUpgradeItems.First().FirmwareVersion;
            // Any mismatch with the first item, such as ["3.1","3.2"], yields the localized text
            // instead of a version.
            if (!videoUnitToUpgradeItems.All(x => x.FirmwareVersion == videoUnitToUpgradeItemFirstVersion))
            {
                return TLanguage.GetString(13389);
            }

            return videoUnitToUpgradeItemFirstVersion;
        }
    }
}
