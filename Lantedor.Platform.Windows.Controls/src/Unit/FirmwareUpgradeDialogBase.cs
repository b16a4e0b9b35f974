using System;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using Lantedor.Diagnostics.Logging;
using Lantedor.LicensePlateManagement.Common.FeatureFlags;
using Lantedor.Platform.Common.Core.RecommendedFirmware;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Windows.Data.Converters;
using Lantedor.Synergis.Windows.Data;
using Lantedor.Themes;
using Lantedor.Windows.Controls;
using Lantedor.Workspace;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;
using Lantedor.Platform.Common.Core.Services;

namespace Lantedor.Platform.Windows.Controls.Unit
{
    /// <summary>
    /// Provides the base class for firmware download and upgrade dialog.
    /// </summary>
    public class FirmwareUpgradeDialogBase : WorkspaceWindow
    {
        #region Dependency Properties

        /// <summary>
        /// DependencyProperty for <see cref="FirmwareFileName"/>.
        /// </summary>
        public static readonly DependencyProperty FirmwareFileNameProperty
            = DependencyProperty.Register(nameof(FirmwareFileName),
                                          typeof(string),
                                          typeof(FirmwareUpgradeDialogBase),
                                          new PropertyMetadata(string.Empty));

        /// <summary>
        /// DependencyProperty for <see cref="IsRecommendedFirmwareAvailableToDownload"/>.
        /// </summary>
        public static readonly DependencyProperty IsRecommendedFirmwareAvailableToDownloadProperty
            = DependencyProperty.Register(nameof(IsRecommendedFirmwareAvailableToDownload),
                                          typeof(bool),
                                          typeof(FirmwareUpgradeDialogBase),
                                          new PropertyMetadata(false));

        /// <summary>
        /// DependencyProperty for <see cref="IsRecommendedFirmwareFeatureFlag"/>.
        /// </summary>
        public static readonly DependencyProperty IsRecommendedFirmwareFeatureFlagProperty
            = DependencyProperty.Register(nameof(IsRecommendedFirmwareFeatureFlag),
                                          typeof(bool),
                                          typeof(FirmwareUpgradeDialogBase),
                                          new PropertyMetadata(LicensePlateManagementFeatureFlags.RecommendedFirmwareUpgrade.Instance.IsRecommendedFirmwareUpgradeEnabled));

        /// <summary>
        /// DependencyProperty for <see cref="ManufacturerIcon"/>.
        /// </summary>
        public static readonly DependencyProperty ManufacturerIconProperty
            = DependencyProperty.Register(nameof(ManufacturerIcon),
                                          typeof(ImageSource),
                                          typeof(FirmwareUpgradeDialogBase));

        /// <summary>
        /// DependencyProperty for <see cref="RecommendedFirmware"/>.
        /// </summary>
        public static readonly DependencyProperty RecommendedFirmwareProperty
            = DependencyProperty.Register(nameof(RecommendedFirmware),
                                          typeof(string),
                                          typeof(FirmwareUpgradeDialogBase),
                                          new PropertyMetadata(string.Empty));

        /// <summary>
        /// DependencyProperty for <see cref="RecommendedFirmwareStatus"/>.
        /// </summary>
        public static readonly DependencyProperty RecommendedFirmwareStatusProperty
            = DependencyProperty.Register(nameof(RecommendedFirmwareStatus),
                                          typeof(RecommendedFirmwareStatus),
                                          typeof(FirmwareUpgradeDialogBase),
                                          new PropertyMetadata(RecommendedFirmwareStatus.NoRecommendedFirmwareFound)
                                          );

        /// <summary>
        /// DependencyProperty for <see cref="UpgradeFirmwareMode"/>.
        /// </summary>
        public static readonly DependencyProperty UpgradeFirmwareModeProperty
            = DependencyProperty.Register(nameof(UpgradeFirmwareMode),
                                          typeof(UpgradeFirmwareMode),
                                          typeof(FirmwareUpgradeDialogBase),
                                          new PropertyMetadata(UpgradeFirmwareMode.NoRecommendationAvailableNoFileSelected)
                                          );

        /// <summary>
        /// DependencyProperty for <see cref="UpgradeFirmwareRecommendedVersion"/>.
        /// </summary>
        public static readonly DependencyProperty UpgradeFirmwareRecommendedVersionProperty
            = DependencyProperty.Register(nameof(UpgradeFirmwareRecommendedVersion),
                              typeof(string),
                              typeof(FirmwareUpgradeDialogBase),
                              new PropertyMetadata(TLanguage.GetString(17427)));

        #endregion Dependency Properties

        /// <summary>
        /// The cancellation token source.
        /// </summary>
        protected readonly CancellationTokenSource CancellationTokenSource;

        /// <summary>
        /// The logger.
        /// </summary>
        private readonly ILogger m_logger;

        /// <summary>
        /// Gets or sets the file name.
        /// </summary>
        public string FirmwareFileName
        {
            get { return (string)GetValue(FirmwareFileNameProperty); }
            set { SetValue(FirmwareFileNameProperty, value); }
        }

        /// <summary>
        /// Gets the file path.
        /// </summary>
        public string FirmwareFilePath { get; protected set; }

        /// <summary>
        /// Gets the gpack id.
        /// </summary>
        public int GpackId { get; protected set; }

        /// <summary>
        /// Gets whether if a recommendation is available.
        /// </summary>
        public bool HasRecommendationAvailable
        {
            // This is true only in the two modes reached after a downloadable recommendation was
            // found, whether the user kept it or switched to a file. The revert menu item relies
            // on this to know a recommendation exists to go back to.
            get { return UpgradeFirmwareMode == UpgradeFirmwareMode.RecommendedAvailableAndSelected || UpgradeFirmwareMode == UpgradeFirmwareMode.RecommendedAvailableButUpgradeFromFileAndFileSelected; }
        }

        /// <summary>
        /// Is recommended firmware available to download. It will be true if the AC device/peripheral module has a recommended firmware available to download from the GUS.
        /// </summary>
        public bool IsRecommendedFirmwareAvailableToDownload
        {
            get { return (bool)GetValue(IsRecommendedFirmwareAvailableToDownloadProperty); }
            set { SetValue(IsRecommendedFirmwareAvailableToDownloadProperty, value); }
        }

        /// <summary>
        /// Gets the boolean specifying whether the RecommendedFirmwareUpgrade FF is enabled.
        /// </summary>
        public bool IsRecommendedFirmwareFeatureFlag
        {
            get { return (bool)GetValue(IsRecommendedFirmwareFeatureFlagProperty); }
            set { SetValue(IsRecommendedFirmwareFeatureFlagProperty, value); }
        }

        /// <summary>
        /// Gets or sets the filter.
        /// </summary>
        public string FileFilter { get; set; } = "All files (*.*)|*.*";

        /// <summary>
        /// Gets or sets the image source.
        /// </summary>
        public ImageSource ManufacturerIcon
        {
            get { return (ImageSource)GetValue(ManufacturerIconProperty); }
            set { SetValue(ManufacturerIconProperty, value); }
        }

        /// <summary>
        /// The recommended firmware.
        /// </summary>
        public string RecommendedFirmware
        {
            get { return (string)GetValue(RecommendedFirmwareProperty); }
            set { SetValue(RecommendedFirmwareProperty, value); }
        }

        /// <summary>
        /// Gets or sets the recommended firmware availability.
        /// </summary>
        public RecommendedFirmwareStatus RecommendedFirmwareStatus
        {
            get { return (RecommendedFirmwareStatus)GetValue(RecommendedFirmwareStatusProperty); }
            set { SetValue(RecommendedFirmwareStatusProperty, value); }
        }

        /// <summary>
        /// Gets whether if a firmware upgrade should be done with a recommended version.
        /// </summary>
        public UpgradeFirmwareMode UpgradeFirmwareMode
        {
            get { return (UpgradeFirmwareMode)GetValue(UpgradeFirmwareModeProperty); }
            set { SetValue(UpgradeFirmwareModeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the upgrade firmware recommended version available text.
        /// </summary>
        public string UpgradeFirmwareRecommendedVersion
        {
            get { return (string)GetValue(UpgradeFirmwareRecommendedVersionProperty); }
            set { SetValue(UpgradeFirmwareRecommendedVersionProperty, value); }
        }

        /// <summary>
        /// The select file context menu.
        /// </summary>
        protected ContextMenu m_selectFileContextMenu;

        /// <summary>
        /// The select file menu item.
        /// </summary>
        protected MenuItem m_selectFileMenuItem;

        /// <summary>
        /// The revert to recommended menu item.
        /// </summary>
        protected MenuItem m_revertRecommendedMenuItem;

        /// <summary>
        /// Boolean specifting whether a factory reset is required during the recommended firmware upgrade.
        /// </summary>
        protected bool IsFactoryResetRequired;

        /// <summary>
        /// Boolean specifting whether the recommended firmware upgrade is performed from an unknown original source firmware - usually a custom unreleased firmware.
        /// </summary>
        protected bool IsUnknownOriginalFirmware;

        /// <summary>
        /// Initializes a new instance of the <see cref="FirmwareUpgradeDialogBase" /> class.
        /// </summary>
        public FirmwareUpgradeDialogBase()
        {
            // One source per dialog. It is cancelled on both Cancel and Upgrade, so any work that
            // observes the token stops once the dialog closes, whatever the result.
            CancellationTokenSource = new CancellationTokenSource();
            m_logger = GlobalLogManager.CreateInstanceLogger(this, nameof(FirmwareUpgradeDialogBase));
        }

        /// <summary>
        /// Dispose method.
        /// </summary>
        /// <param name="disposing">If method was call from the Dispose.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_selectFileMenuItem != null)
                {
                    // Unhooking the handlers lets the menu items and their context menu stop
                    // referencing the dialog after it is disposed.
                    m_selectFileMenuItem.Click -= OnBrowseButtonClick;
                    m_selectFileMenuItem = null;
                }

                if (m_revertRecommendedMenuItem != null)
                {
                    m_revertRecommendedMenuItem.Click -= OnRevertRecommendedClick;
                    m_revertRecommendedMenuItem = null;
                }

                // The logger is created per instance in the constructor, so it is released with
                // the dialog.
                m_logger.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Event handler when the browse button is clicked.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event args.</param>
        protected void OnBrowseButtonClick(object sender, RoutedEventArgs e)
        {
            SelectFileFromDisk(FileFilter);
        }

        /// <summary>
        /// Event handler when the cancel button is clicked.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event args.</param>
        protected void OnCancelClicked(object sender, RoutedEventArgs e)
        {
            // Cancel runs before Close, so pending work sees the cancellation while the window is
            // still alive. DialogResult stays unset, which the caller reads as not upgrading.
            CancellationTokenSource.Cancel();
            Close();
        }

        /// <summary>
        /// Event handler to revert to the recommended firmware.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event args.</param>
        protected void OnRevertRecommendedClick(object sender, RoutedEventArgs e)
        {
            if (HasRecommendationAvailable)
            {
                // Showing the recommended version as the file name restores the display set in
                // LoadRecommendedFirmware. FirmwareFilePath keeps the last browsed path, so
                // UpgradeFirmwareMode is what tells the caller which source to use.
                FirmwareFileName = RecommendedFirmware;
                UpgradeFirmwareMode = UpgradeFirmwareMode.RecommendedAvailableAndSelected;
            }
        }

        /// <summary>
        /// Event handler when the select file button clicked.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event args.</param>
        protected void OnShowBrowseContextMenu(object sender, RoutedEventArgs e)
        {
            // The menu is rebuilt or refreshed on every open, so the revert item's visibility
            // matches the current mode each time.
            CreateSelectFileContextMenu();
            m_selectFileContextMenu.IsOpen = true;
        }

        /// <summary>
        /// Event handler when the upgrade button is clicked.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event args.</param>
        protected virtual void OnUpgradeClicked(object sender, RoutedEventArgs e)
        {
            // The confirmation is needed only when a flag from the recommendation lookup is set.
            // With neither flag set, the upgrade proceeds without asking.
            if (IsFactoryResetRequired ||
                IsUnknownOriginalFirmware)
            {
                //Prompt message prior to update.
                FlowDocument document = new FlowDocument();
                // Each warning is its own paragraph. When both flags are set, the reset warning
                // comes first, then the unknown-firmware warning, in one prompt.
                if (IsFactoryResetRequired)
                {
                    Paragraph paragraph = new Paragraph();
                    paragraph.Inlines.Add(new Bold(new Run(TLanguage.GetString(15365))));
                    paragraph.Inlines.Add(new LineBreak());
                    paragraph.Inlines.Add(new Run(TLanguage.GetString(15366)));
                    paragraph.Inlines.Add(new LineBreak());
                    paragraph.Inlines.Add(new Run(TLanguage.GetString(15367)));
                    paragraph.Inlines.Add(new LineBreak());
                    document.Blocks.Add(paragraph);
                }

                if (IsUnknownOriginalFirmware)
                {
                    Paragraph paragraph = new Paragraph();
                    paragraph.Inlines.Add(new Bold(new Run(TLanguage.GetString(15458))));
                    paragraph.Inlines.Add(new LineBreak());
                    paragraph.Inlines.Add(new Run(TLanguage.GetString(15460)));
                    document.Blocks.Add(paragraph);
                }

                var result = EmoMessageBox.Show(TLanguage.GetString(15459),
                                                document,
                                                TLanguage.GetString(15369),
                                                TLanguage.GetString(18),
                                                EmoMessageBoxImage.Question,
                                                EmoMessageBoxInput.YesNo);

                // Only an explicit No aborts. The dialog stays open with the cancellation source
                // untouched, so the user can change the selection or cancel.
                if (result.Input == EmoMessageBoxInput.No)
                {
                    return;
                }
            }

            // DialogResult is set before Close, so the caller of ShowDialog receives true. Setting
            // it after the window closes would not reach the caller.
            DialogResult = true;
            CancellationTokenSource.Cancel();
            Close();
        }

        /// <inheritdoc />
        public override void Initialize(Epsilon.Common.Interfaces.Workspace.IWorkspace workspace)
        {
            base.Initialize(workspace);

            // The converter is a window resource that needs the workspace before it can resolve
            // entity images. The call is skipped if the resource is missing or of another type.
            WorkspaceConverter converter = Resources["EntityToImageConverter"] as WorkspaceConverter;
            converter?.Initialize(workspace);
        }

        /// <summary>
        /// Create and update the select file contextual menu.
        /// </summary>
        protected void CreateSelectFileContextMenu()
        {
            // The menu and its two items are built once and then reused. That keeps a single Click
            // subscription per item, which Dispose then removes.
            if (m_selectFileContextMenu == null)
            {
                m_selectFileContextMenu = new ContextMenu();
                m_selectFileContextMenu.Placement = PlacementMode.MousePoint;

                // Create the select file from disk menu item.
                m_selectFileMenuItem = new MenuItem();
                m_selectFileMenuItem.Header = TLanguage.GetString(4307) + AppearanceManager.LabelEllipsisDelimiter;
                m_selectFileMenuItem.Click += OnBrowseButtonClick;
                m_selectFileContextMenu.Items.Add(m_selectFileMenuItem);

                // Create the revert to recommended menu item.
                m_revertRecommendedMenuItem = new MenuItem();
                m_revertRecommendedMenuItem.Header = TLanguage.GetString(15361); //Revert to recommended version
                m_revertRecommendedMenuItem.Click += OnRevertRecommendedClick;
                m_selectFileContextMenu.Items.Add(m_revertRecommendedMenuItem);
            }

            // Reverting only makes sense after the user replaced an available recommendation with
            // a file. In every other mode the item is hidden.
            if (UpgradeFirmwareMode == UpgradeFirmwareMode.RecommendedAvailableButUpgradeFromFileAndFileSelected)
            {
                m_revertRecommendedMenuItem.Visibility = Visibility.Visible;
            }
            else
            {
                m_revertRecommendedMenuItem.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Load the recommended firmware.
        /// </summary>
        /// <param name="type">The entity type.</param>
        /// <param name="manufacturer">The manufacturer.</param>
        /// <param name="model">The model.</param>
        /// <param name="firmwareVersion">The firmware version.</param>
        protected void LoadRecommendedFirmware(EntityType type, string manufacturer, string model, string firmwareVersion)
        {
            // The result is null when the workspace has no recommended firmware service or the
            // service returns nothing. In that case the properties keep their current values and
            // only the mode below is recalculated.
            var recommendedFirmware = LoadRecommendedFirmwareCore(type, manufacturer, model, firmwareVersion);
            if (recommendedFirmware != null)
            {
                RecommendedFirmwareStatus = recommendedFirmware.Status;

                // With HardCodedInvalid, the status is still published, but the version, download
                // availability and warning flags are left untouched.
                if (RecommendedFirmwareStatus != RecommendedFirmwareStatus.HardCodedInvalid)
                {
                    RecommendedFirmware = recommendedFirmware.FirmwareVersion;

                    // A recommendation can name a version without a downloadable package. Only a
                    // GpackId makes it selectable, and only then is it pre-filled as the file
                    // name.
                    IsRecommendedFirmwareAvailableToDownload = recommendedFirmware.GpackId != null;

                    if (IsRecommendedFirmwareAvailableToDownload)
                    {
                        GpackId = recommendedFirmware.GpackId.Value;
                        FirmwareFileName = RecommendedFirmware;
                    }

                    // The service's numeric flags are reinterpreted as UpdateFlags. For example, a
                    // value with both PerformFactoryResetDuringUpgrade and OriginalFirmwareUnknown
                    // set turns on both warnings in OnUpgradeClicked.
                    UpdateFlags updateFlags = (UpdateFlags)recommendedFirmware.UpdateFlags;
                    IsFactoryResetRequired = updateFlags.HasFlag(UpdateFlags.PerformFactoryResetDuringUpgrade);
                    // The unknown-original-firmware warning applies only to access control
                    // devices. For other entity types the flag is ignored.
                    IsUnknownOriginalFirmware = updateFlags.HasFlag(UpdateFlags.OriginalFirmwareUnknown) && type == EntityType.AccessControlDevice;
                }
            }

            // The mode is derived from the loaded state. If a package exists, the recommendation
            // is preselected. If only a version string is known, the recommendation is reported
            // but a file is needed. If there is neither, there is no recommendation.
            if (IsRecommendedFirmwareAvailableToDownload)
            {
                UpgradeFirmwareMode = UpgradeFirmwareMode.RecommendedAvailableAndSelected;
            }
            else if (IsRecommendedFirmwareAvailableToDownload == false && !string.IsNullOrEmpty(RecommendedFirmware))
            {
                UpgradeFirmwareMode = UpgradeFirmwareMode.RecommendationNotAvailableNoFileSelected;
            }
            else
            {
                UpgradeFirmwareMode = UpgradeFirmwareMode.NoRecommendationAvailableNoFileSelected;
            }
        }

        /// <summary>
        /// Get the recommended firmware from GUS.
        /// </summary>
        /// <param name="type">The entity type.</param>
        /// <param name="manufacturer">The manufacturer.</param>
        /// <param name="model">The model.</param>
        /// <param name="firmwareVersion">The firmware version.</param>
        /// <returns></returns>
        protected GusRecommendedFirmware LoadRecommendedFirmwareCore(EntityType type, string manufacturer, string model, string firmwareVersion)
        {
            var recommendedFirmwareService = Workspace.Services.Get<IRecommendedFirmwareService>();
            // This returns null, rather than throwing, when the workspace has no recommended
            // firmware service registered.
            return recommendedFirmwareService?.GetRecommendedFirmware(type, manufacturer, model, firmwareVersion);
        }

        /// <summary>
        /// Loads the recommended firmware for an individual peripheral module.
        /// </summary>
        /// <param name="type">The entity type.</param>
        /// <param name="manufacturer">The manufacturer string.</param>
        /// <param name="model">The model string.</param>
        /// <param name="firmwareVersion">The firmware version string.</param>
        /// <returns>A Tuple with the recommended GUS firmware GPack Id and the recommended firmware version.</returns>
        protected (int gpackId, string recommendedFirmware) LoadRecommendedFirmwareIndividual(EntityType type, string manufacturer, string model, string firmwareVersion)
        {
            var recommendedFirmware =  LoadRecommendedFirmwareCore(type, manufacturer, model, firmwareVersion);
            
            if (recommendedFirmware != null)
            {
                recommendedFirmware.EntityType = type.GetDescription();

                if (recommendedFirmware.Status != RecommendedFirmwareStatus.HardCodedInvalid)
                {
                    recommendedFirmware.Status = RecommendedFirmwareStatus.RecommendationFound;
                    UpdateFlags updateFlags = (UpdateFlags)recommendedFirmware.UpdateFlags;
                    // The flags are OR-ed into the dialog's fields, so calling this for several
                    // modules accumulates the warnings. A later module without the flag never
                    // clears one set by an earlier module.
                    IsFactoryResetRequired = IsFactoryResetRequired || updateFlags.HasFlag(UpdateFlags.PerformFactoryResetDuringUpgrade);
                    IsUnknownOriginalFirmware = IsUnknownOriginalFirmware || (updateFlags.HasFlag(UpdateFlags.OriginalFirmwareUnknown) && type == EntityType.AccessControlDevice);

                    // A known version without a package id cannot be downloaded. It is logged and
                    // then treated the same as no recommendation.
                    if (string.IsNullOrEmpty(recommendedFirmware.FirmwareVersion) == false &&
                        recommendedFirmware.GpackId == null)
                    {
                        m_logger.TraceWarning("Warning: There is no GpackId available from the GUS for the recommended firmware version : {0}", recommendedFirmware.FirmwareVersion);
                    }

                    if (recommendedFirmware.GpackId != null)
                    {
                        return (recommendedFirmware.GpackId.Value, recommendedFirmware.FirmwareVersion);
                    }
                }
            }

            // (0, null) is the "nothing to download" result. It covers a missing service, a
            // missing package id, and an invalid status.
            return (0, null);
        }

        /// <summary>
        /// Select a file from the local disk.
        /// </summary>
        /// <param name="fileFilter">The file filter.</param>
        protected virtual void SelectFileFromDisk(string fileFilter)
        {
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.DefaultExt = ".rpm";
                openFileDialog.Filter = string.Format(fileFilter);
                openFileDialog.FilterIndex = 0;
                openFileDialog.RestoreDirectory = true;
                // The mode is captured before the dialog opens, so it can be put back if the user
                // dismisses the file picker.
                var prevMode = UpgradeFirmwareMode;
                // Add the upgrade from file to prev user cannot go back to recommended version and not to upgrade leaving firmware empty.
                if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    FirmwareFilePath = openFileDialog.FileName;
                    FirmwareFileName = Path.GetFileName(openFileDialog.FileName);
                    // Choosing a file moves each "no file selected" mode to its matching "file
                    // selected" mode. Modes that already have a file selected are left as they
                    // are, so picking a second file keeps the current mode.
                    if (UpgradeFirmwareMode == UpgradeFirmwareMode.RecommendedAvailableAndSelected)
                    {
                        // Going from the recommended mode to the "from file" mode is what makes
                        // the revert menu item visible, letting the user return to the
                        // recommendation.
                        UpgradeFirmwareMode = UpgradeFirmwareMode.RecommendedAvailableButUpgradeFromFileAndFileSelected;
                    }
                    else if (UpgradeFirmwareMode == UpgradeFirmwareMode.NoRecommendationAvailableNoFileSelected)
                    {
                        UpgradeFirmwareMode = UpgradeFirmwareMode.NoRecommendationAvailableFileSelected;
                    }
                    else if (UpgradeFirmwareMode == UpgradeFirmwareMode.RecommendationNotAvailableNoFileSelected)
                    {
                        UpgradeFirmwareMode = UpgradeFirmwareMode.RecommendationNotAvailableFileSelected;
                    }
                }
                else
                {
                    UpgradeFirmwareMode = prevMode;
                }
            }
        }


    }
}
