/*
 * This dialog collects the LPR units chosen for a firmware upgrade and looks up a recommended
 * firmware package for each distinct manufacturer, model and firmware version in the background.
 * Initialize must be called after construction. It takes the unit extension service from the
 * workspace, builds the Units list, sets the file filter and starts the lookup. Dependency
 * property callbacks keep the scheduling state consistent: changing IsSpecificTimeActive or
 * SpecificTime recomputes UpgradeTime. Changing the recommended-availability flag updates the
 * radio buttons and the upgrade mode. Lookup results are marshalled to the UI thread through the
 * Dispatcher before they touch properties or unit items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Threading;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.LicensePlateManagement.Common.FeatureFlags;
using Lantedor.LicensePlateManagement.Common.Net.Connectivity;
using Lantedor.Platform.Configuration;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Windows.Controls;
using Lantedor.Workspace;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;
using Lantedor.Sentinel.Resources;
using System.ComponentModel.Design;
using System.IO.Compression;
using Lantedor.Platform.Windows.Controls;
using System.Security.Cryptography;
using System.Collections;

namespace Lantedor.Platform.Windows.Controls.Unit
{
    /// <summary>
    /// Interaction logic for LprUnitFirmwareUpgradeDlg.xaml.
    /// </summary>
    public partial class LprUnitFirmwareUpgradeDlg : FirmwareUpgradeDialogBase
    {
        /// <summary>
        /// The DateTime.Now defaults in this and the other date metadata are evaluated once, when
        /// the static fields initialize, and are shared by every instance. The constructor
        /// therefore overwrites CurrentDate and SpecificTime.
        /// </summary>
        public static readonly DependencyProperty CurrentDateProperty = DependencyProperty.Register("CurrentDate", typeof(DateTime), typeof(LprUnitFirmwareUpgradeDlg), new PropertyMetadata((DateTime.Now)));
        public static readonly DependencyProperty ShowAdvancedProperty = DependencyProperty.Register("ShowAdvanced", typeof(bool), typeof(LprUnitFirmwareUpgradeDlg), new PropertyMetadata(false));
        /// <summary>
        /// The default list instance is shared by every dialog that never assigns Units, and
        /// Initialize replaces it. Because the wrapper casts to IList&lt;LprUnitToUpgradeItem&gt;,
        /// any assigned value must implement both IList and that generic interface.
        /// </summary>
        public static readonly DependencyProperty UnitsProperty = DependencyProperty.Register("Units", typeof(IList), typeof(LprUnitFirmwareUpgradeDlg), new PropertyMetadata(new List<LprUnitToUpgradeItem>()));
        /// <summary>
        /// The callback recomputes CurrentDate and UpgradeTime whenever the user switches between
        /// immediate and scheduled upgrade.
        /// </summary>
        public static readonly DependencyProperty IsSpecificTimeActiveProperty = DependencyProperty.Register("IsSpecificTimeActive", typeof(bool), typeof(LprUnitFirmwareUpgradeDlg), new PropertyMetadata(false, OnPropertyIsSpecificTimeActiveChanged));
        /// <summary>
        /// This goes through the same recomputation as IsSpecificTimeActive, because UpgradeTime
        /// depends on both values.
        /// </summary>
        public static readonly DependencyProperty SpecificTimeProperty = DependencyProperty.Register("SpecificTime", typeof(DateTime), typeof(LprUnitFirmwareUpgradeDlg), new PropertyMetadata(DateTime.Now, OnPropertySpecificTimeChanged));
        public static readonly DependencyProperty UpgradeTimeProperty = DependencyProperty.Register("UpgradeTime", typeof(DateTime), typeof(LprUnitFirmwareUpgradeDlg), new PropertyMetadata(DateTime.Now));
        /// <summary>
        /// Null means the background lookup has not reported yet. The callback turns each reported
        /// value into radio button states and an upgrade mode.
        /// </summary>
        public static readonly DependencyProperty IsUpgradeFirmwareRecommendedAvailableToDownloadProperty = DependencyProperty.Register("IsUpgradeFirmwareRecommendedAvailableToDownload", typeof(bool?), typeof(LprUnitFirmwareUpgradeDlg), new PropertyMetadata(null, OnPropertyIsUpgradeFirmwareRecommendedAvailableToDownloadChanged));

        /// <summary>
        /// Initialize assigns this field, and it supplies the icon shown for each unit's
        /// manufacturer.
        /// </summary>
        public IUnitExtensionService UnitExtensionService;

        /// <summary>
        /// Gets or sets the date to be displayed to model the now.
        /// </summary>
        public DateTime CurrentDate
        {
            get { return (DateTime)GetValue(CurrentDateProperty); }
            set { SetValue(CurrentDateProperty, value); }
        }

        /// <summary>
        /// List of entity guids of units to be upgraded.
        /// </summary>
        public List<Guid> EntityGuids { get; set; }

        /// <summary>
        /// Gets or sets the whether the time is specific.
        /// Determines wether the upgrading shoud be at a specific time.
        /// </summary>
        public bool IsSpecificTimeActive
        {
            get { return (bool)GetValue(IsSpecificTimeActiveProperty); }
            set { SetValue(IsSpecificTimeActiveProperty, value); }
        }

        /// <summary>
        /// Gets or sets if a recommended firmware can be downloaded for upgrade.
        /// </summary>
        public bool? IsUpgradeFirmwareRecommendedAvailableToDownload
        {
            get { return (bool?)GetValue(IsUpgradeFirmwareRecommendedAvailableToDownloadProperty); }
            set { SetValue(IsUpgradeFirmwareRecommendedAvailableToDownloadProperty, value); }
        }

        /// <summary>
        /// Gets or sets the whether the dialog should show advanced options.
        /// </summary>
        public bool ShowAdvanced
        {
            get { return (bool)GetValue(ShowAdvancedProperty); }
            set { SetValue(ShowAdvancedProperty, value); }
        }

        /// <summary>
        /// Gets or sets the specific time.
        /// </summary>
        public DateTime SpecificTime
        {
            get { return (DateTime)GetValue(SpecificTimeProperty); }
            set { SetValue(SpecificTimeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the list of units to upgrade.
        /// </summary>
        public IList<LprUnitToUpgradeItem> Units
        {
            get { return (IList<LprUnitToUpgradeItem>)GetValue(UnitsProperty); }
            set { SetValue(UnitsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the time that the upgrade process will occur.
        /// </summary>
        public DateTime UpgradeTime
        {
            get { return (DateTime)GetValue(UpgradeTimeProperty); }
            set { SetValue(UpgradeTimeProperty, value); }
        }

        /// <summary>
        /// Initializes a new instance of the LprUnitFirmwareUpgradeDlg class.
        /// </summary>
        public LprUnitFirmwareUpgradeDlg() : base()
        {
            // InitializeComponent must run first so that named controls such as
            // m_recommendedRadioButton exist. The availability callback still null-checks them in
            // case it fires earlier.
            InitializeComponent();
            CurrentDate = DateTime.Now;
            // Setting SpecificTime fires OnPropertySpecificTimeChanged only when the value differs
            // from the static default, and that callback derives UpgradeTime.
            SpecificTime = DateTime.Now;
        }

        #region Event Handlers

        private void OnAdvancedOptionsClicked(object sender, RoutedEventArgs e)
        {
            ShowAdvanced = !ShowAdvanced;
        }

        private void OnBrowseButtonClick(object sender, RoutedEventArgs e)
        {
            base.OnBrowseButtonClick(sender, e);
        }

        /// <summary>
        /// Initializes the unit upgrading dialog with the given entities.
        /// </summary>
        public void Initialize(IWorkspace workspace, List<Guid> ids)
        {
            // This must run before the next line, which reads the Workspace that the base
            // Initialize sets up.
            base.Initialize(workspace);
            UnitExtensionService = this.Workspace.Services.Get<IUnitExtensionService>();
            // The flag is read once here. Later availability updates change the radio buttons only
            // when this flag is true.
            IsRecommendedFirmwareFeatureFlag = LicensePlateManagementFeatureFlags.RecommendedFirmwareUpgrade.Instance.IsRecommendedFirmwareUpgradeEnabled;
            // The recommended option starts checked when the feature is enabled, before any lookup
            // result arrives.
            m_recommendedRadioButton.IsChecked = IsRecommendedFirmwareFeatureFlag;
            EntityGuids = ids;

            var toUpgradeList = new List<LprUnitToUpgradeItem>();
            // build up the lists that's being binded to the listview
            foreach (Guid entityGuid in ids)
            {
                var unit = Proxy.EntityManager.GetEntity<IBOLprUnit>(entityGuid);
                // A unit is kept only if it resolves, has not been added yet, and has an IP or
                // Serial connection. For example, ids [A, A, B], where B does not resolve, yield a
                // single item for A.
                if (unit != null &&
                    !toUpgradeList.Exists(x => x.EntityGuid == entityGuid.ToString()) &&
                    unit.ConnectionInfo is not null &&
                    ((unit.ConnectionInfo.ConnectionScheme == ConnectionScheme.IP) || (unit.ConnectionInfo.ConnectionScheme == ConnectionScheme.Serial)))
                {
                    // The GUID is stored as a string, which is why the duplicate check above
                    // compares ToString() values.
                    toUpgradeList.Add(new(entityGuid.ToString(), unit.Name, unit.PhysicalAddress.ToString(), unit.FirmwareVersion, unit.Manufacturer, UnitExtensionService.GetIcon(unit.Manufacturer)!, unit.Model));
                }
            }
            // Units is assigned before LoadUnitRecommendedFirmware, because that method groups
            // whatever this property holds.
            Units = toUpgradeList;
            SetFileFilter();
            LoadUnitRecommendedFirmware();
        }

        #endregion Event Handlers

        #region Property changed handlers

        private static void OnPropertyIsSpecificTimeActiveChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var thiss = d as LprUnitFirmwareUpgradeDlg;
            if (thiss is not null)
            {
                thiss.OnIsSpecificTimeActiveChanged();
            }
        }

        private static void OnPropertyIsUpgradeFirmwareRecommendedAvailableToDownloadChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var thiss = d as LprUnitFirmwareUpgradeDlg;
            if (thiss is not null)
            {
                thiss.OnIsUpgradeFirmwareRecommendedAvailableToDownloadChanged();
            }
        }

        private static void OnPropertySpecificTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var thiss = d as LprUnitFirmwareUpgradeDlg;
            if (thiss is not null)
            {
                // The SpecificTime callback reuses the same handler because UpgradeTime is chosen
                // from both properties.
                thiss.OnIsSpecificTimeActiveChanged();
            }
        }

        #endregion Property changed handlers

        #region Other Events

        private void LoadUnitRecommendedFirmware()
        {
            // Units sharing a manufacturer, model and firmware version need only one lookup. For
            // example, two units of (M, X, 1.0) and one of (M, Y, 2.0) give two lookups.
            List<LprUnitToUpgradeItem> distinctLprUnits = Units.GroupBy(unit => (unit.Manufacturer, unit.Model, unit.FirmwareVersion)).Select(g => g.First()).ToList();

            // The task is not awaited. The token only stops it from starting if cancellation has
            // already been requested, and the loop itself does not check the token.
            _ = Task.Run(() =>
            {
                // Lookups run one after another on the background thread.
                foreach (var distinctUnit in distinctLprUnits)
                {
                    (int gpackId, string firmwareVersion) = LoadRecommendedFirmwareIndividual(EntityType.LicensePlateRecognitionUnit, distinctUnit.Manufacturer, distinctUnit.Model, distinctUnit.FirmwareVersion);
                    // Results are posted to the dispatcher because dependency properties and the
                    // bound unit items belong to the UI thread.
                    Dispatcher.InvokeAsync(() =>
                    {
                        // The dialog-wide flag and version are overwritten by each result in turn,
                        // so the last combination to report sets them. A gpackId above zero means
                        // a package exists.
                        IsUpgradeFirmwareRecommendedAvailableToDownload = gpackId > 0;
                        // An empty version is replaced by the localized "none" label, which
                        // LprUnitTypeCanUpgradeConverter detects to treat the version as absent.
                        UpgradeFirmwareRecommendedVersion = !string.IsNullOrEmpty(firmwareVersion) ? firmwareVersion : TLanguage.GetString(TID.RecommendedFirmwareLabelNone);
                        // The result for one distinct combination is copied to every unit that
                        // shares it.
                        foreach (LprUnitToUpgradeItem unit in Units.Where(unit => unit.Manufacturer == distinctUnit.Manufacturer && unit.Model == distinctUnit.Model && unit.FirmwareVersion == distinctUnit.FirmwareVersion))
                        {
                            unit.RecommendedGpackId = gpackId;
                            unit.RecommendedFirmwareVersion = !string.IsNullOrEmpty(firmwareVersion) ? firmwareVersion : TLanguage.GetString(TID.RecommendedFirmwareLabelNone);
                        }
                    });
                }
            }, CancellationTokenSource.Token);
        }

        private void OnIsSpecificTimeActiveChanged()
        {
            var now = DateTime.Now;
            // Seconds are dropped, so 14:37:52 becomes 14:37:00.
            CurrentDate = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0);
            // With scheduling off, the upgrade time follows the rounded current time. With
            // scheduling on, it is SpecificTime unchanged.
            UpgradeTime = IsSpecificTimeActive ? SpecificTime : CurrentDate;
        }

        private void OnIsUpgradeFirmwareRecommendedAvailableToDownloadChanged()
        {
            // This returns while the radio buttons are not built yet or while the
            // recommended-firmware feature is disabled.
            if (m_recommendedRadioButton == null || m_selectFileRadioButton == null || !IsRecommendedFirmwareFeatureFlag)
            {
                return;
            }
            // Null sets both buttons to an indeterminate IsChecked, because negating a null bool?
            // stays null. The mode then falls to the no-recommendation branch.
            m_recommendedRadioButton.IsChecked = IsUpgradeFirmwareRecommendedAvailableToDownload;
            m_selectFileRadioButton.IsChecked = !IsUpgradeFirmwareRecommendedAvailableToDownload;
            // Without a recommended package the file selection is checked and no file is chosen yet.
            UpgradeFirmwareMode = IsUpgradeFirmwareRecommendedAvailableToDownload == true ? UpgradeFirmwareMode.RecommendedAvailableAndSelected : UpgradeFirmwareMode.NoRecommendationAvailableNoFileSelected;
        }

        private void SetFileFilter()
        {
            // This is the standard file dialog filter format of description|pattern, and it
            // restricts choices to .gpack files.
            FileFilter = "Update Package (*.gpack)|*.gpack";
        }

        #endregion Other Events
    }
}
