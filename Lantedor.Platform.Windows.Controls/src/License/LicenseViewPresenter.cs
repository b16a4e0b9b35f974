/*
 * Backs a composite license view: it loads a license string from the caller, a file or the
 * clipboard, decrypts it, derives a validity value and status text, and pushes the decoded license
 * info and usage configuration to each product page presenter. The pages shown to the user live in
 * the observable LicenseSections list. A dictionary keyed by page presenter finds each page's
 * container, so a section can be added or removed when that page reports a license list or
 * limit-busted change. InitializeView must run first, because UpdateLicense, UpdateLicenseUsage
 * and the page lookups dereference View. When DisplayCustomPage is on, custom pages are rebuilt on
 * each non-null UpdateLicense from the license's custom entries, grouped by group name.
 */
using Lantedor.Diagnostics.Logging;
using Lantedor.Platform.Interfaces.License;
using Lantedor.Sentinel.Common.License;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Configuration.Settings.Sections;
using Lantedor.Windows.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using DialogResult = System.Windows.Forms.DialogResult;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;
using CustomLicenseEntry = Lantedor.Sentinel.Common.Interfaces.License.CustomLicenseEntry;

namespace Lantedor.Platform.Windows.Controls.License
{
    /// <summary>
    /// Helper class for LicenseView MVP pattern
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class LicenseViewPresenter : DependencyObject
    {
        #region Public Nested
        /// <summary>
        /// Wraps a page control so it can be an item of LicenseSections. The class does not
        /// override Equals, so Contains and Remove match by container reference. That is why the
        /// dictionary keeps the one container made for each page.
        /// </summary>
        public class UserControlContainer
        {
            #region Public methods

            public UserControlContainer(UserControl userControl)
            {
                UserControl = userControl;
            }
            #endregion

            #region Public Properties

            /// <summary>
            /// Gets the contained user control
            /// </summary>
            public UserControl UserControl
            {
                // Set only by the constructor, so a container keeps the same control for its whole
                // life.
                get; private set;
            }
            #endregion
        }
        #endregion

        #region Private fields
        /// <summary>Determines if we need to validate the license on initialization</summary>
        bool m_isValidationRequired;
        /// <summary>
        /// Ordered sections shown in the view. InitializeView puts the overview page first and the
        /// purchase order page last. OnLicenseListCollectionChanged inserts before the last item to
        /// keep that order.
        /// </summary>
        private ObservableCollection<UserControlContainer> m_licenseSections = new ObservableCollection<UserControlContainer>();

        /// <summary>The license string currently loaded by the presenter</summary>
        private string m_license;
        /// <summary>
        /// Handle on UserControlContainer of the license pages
        /// </summary>
        private readonly Dictionary<LicensePagePresenter, UserControlContainer> m_controlAccessorHandle = new Dictionary<LicensePagePresenter, UserControlContainer>();
        #endregion

        #region Public interface
        #region Public methods

        /// <summary>
        /// Validation starts off. DisplayCustomPage comes from the "GeneralSettings" section when
        /// one is found and otherwise keeps its default of false.
        /// </summary>
        public LicenseViewPresenter()
        {
            // While this is false, UpdateLicense skips TLicenseMgr.IsValid and reports UnKnown for
            // any non-null license.
            m_isValidationRequired = false;

            KrakenFeatureFlagsSection section = Lantedor.Configuration.GlobalConfigurationManager.GetConfigurationSection<KrakenFeatureFlagsSection>("GeneralSettings");
            if (section != null)
            {
                this.DisplayCustomPage = section.EnableDynamicUIForDynamicLicenses;
            }
        }

        /// <summary>
        /// Copies the current validation key to clipboard
        /// </summary>
        public void CopyValidationKey()
        {
            // Clipboard access can throw, for example when another process holds the clipboard or
            // Challenge is null. The exception is logged and shown in a message box instead of
            // being propagated.
            try
            {
                System.Windows.Clipboard.SetText(Challenge);
            }
            catch (Exception ex)
            {
                GlobalLogManager.GetClassLogger(GetType()).Error?.Trace(ex);
                EmoMessageBox.Show(TLanguage.GetString(TLanguageString.IDS_CLIPBOARD_COPY_KEY), string.Empty, TLanguage.GetString(TLanguageString.IDS_BUTTON_CANCEL), EmoMessageBoxImage.Error, null, null);
            }
        }
        /// <summary>
        /// Gets the encrypted challenge
        /// </summary>
        public string GetEncryptedChallenge()
        {
            // LoadLicense uses this to produce a fresh challenge when the caller gives no
            // validation key.
            return TChallengeMgr.GetEncryptedChallenge();
        }

        /// <summary>
        /// Initializes the license sections with the pages of the given view.
        /// </summary>
        /// <param name="view">The view handled by the presenter</param>
        public void InitializeView(ICompositeLicenceView view)
        {
            // View is stored even when null. In that case no sections are built, and later calls
            // that use View will fail.
            View = view;
            if (View != null)
            {
                // The overview page is always the first section, whatever the license holds.
                UserControlContainer control = new UserControlContainer(View.LicenseOverviewPage);
                LicenseSections.Add(control);

                // Custom pages join this list only when DisplayCustomPage is on. On the first call
                // View.LicenseCustomPages may still be empty.
                List<OptionsLicensePage> optionsLicensePages = GetOptionsLicensePages();
                foreach (OptionsLicensePage page in optionsLicensePages)
                {
                    control = new UserControlContainer(page);
                    // Every options page is registered, including ones that are not shown yet. The
                    // handlers can then find its container once the page gains licenses.
                    m_controlAccessorHandle[page.Presenter] = control;
                    // A page is shown only if it has supported licenses or its license limit is
                    // busted.
                    if (page.Presenter.IsContainingSupportedLicenses || page.Presenter.IsLicenseLimitBusted)
                    {
                        LicenseSections.Add(control);
                    }
                    // Both events route back here, so section visibility follows each page's later
                    // changes.
                    page.Presenter.LicenseListChanged += OnLicenseListCollectionChanged;
                    page.Presenter.LicenseLimitBustedChanged += OnLicenseLimitBustedChanged;
                }

                // The certificates page is registered so OnLicenseListCollectionChanged can toggle
                // it. Its own usage event is subscribed after the purchase order page is added.
                control = new UserControlContainer(View.LicenseCertificatesPage);
                m_controlAccessorHandle[View.LicenseCertificatesPage.Presenter] = control;
                // Only supported licenses count here. The limit-busted test applies to options
                // pages.
                if (View.LicenseCertificatesPage.Presenter.IsContainingSupportedLicenses)
                {
                    LicenseSections.Add(control);
                }

                // The purchase order page is always added last and is never registered. No handler
                // removes it, and insertion before the last index keeps it at the end.
                control = new UserControlContainer(View.LicensePurchaseOrderPage);
                LicenseSections.Add(control);
                View.LicenseCertificatesPage.Presenter.LicenseSdkCertificateUsageInfosChanged += OnLicenseListCollectionChanged;
            }
        }

        /// <summary>
        /// Initializes the various flags based on the passed license.
        /// </summary>
        public void Initialize(string license, string validationKey)
        {
            // The string-based path shows the manipulation controls, which the other Initialize
            // overload hides.
            ManipulationControlsVisibility = Visibility.Visible;
            LoadLicense(license, validationKey);
        }

        /// <summary>
        /// Initializes the various flags based on the passed license.
        /// </summary>
        public void Initialize(Sentinel.Common.Interfaces.License.ITLicenseInfo licenseInfo)
        {
            // NO NEED TO VALIDATE SIGNATURE
            m_isValidationRequired = false;

            // SET LICENSE
            ManipulationControlsVisibility = Visibility.Collapsed;
            // Skips decryption and challenge handling. m_license and Challenge keep their previous
            // values.
            UpdateLicense(licenseInfo);
        }

        /// <summary>
        /// Manipulation controls visibility
        /// </summary>
        public Visibility ManipulationControlsVisibility
        {
            // Backed by a dependency property so the view can bind to it. The default is
            // Collapsed.
            get { return (Visibility)GetValue(ManipulationControlsVisibilityProperty); }
            set { SetValue(ManipulationControlsVisibilityProperty, value); }
        }

        // Using a DependencyProperty as the backing store for ManipulationControlsVisibility.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ManipulationControlsVisibilityProperty =
            DependencyProperty.Register("ManipulationControlsVisibility", typeof(Visibility), typeof(LicenseViewPresenter), new PropertyMetadata(Visibility.Collapsed));


        /// <summary>Get the LicenseSections</summary>
        public ObservableCollection<UserControlContainer> LicenseSections 
        {
            // Always returns the same instance. The collection is never replaced, so bindings to
            // it stay attached.
            get => m_licenseSections;
        }

        /// <summary>Gets the view of the presenter</summary>
        public ICompositeLicenceView View { get; private set; }

        /// <summary>
        /// Gets or sets the challenge code used to generate the license.
        /// </summary>
        public string Challenge { get; set; }

        /// <summary>Gets the license itself</summary>
        public string License
        {
            // Holds the raw string last given to SetLicense, even when decrypting that string
            // failed.
            get { return m_license; }
        }

        /// <summary>
        /// Gets/Sets the text describing the license status
        /// </summary>
        public string LicenseStatusValue
        {
            // Dependency-property backed so the status text updates bound controls. It is
            // rewritten by SetLicenseStatus.
            get { return (string)GetValue(LicenseStatusValueProperty); }
            set { SetValue(LicenseStatusValueProperty, value); }
        }

        /// <summary>
        /// Gets/Sets whether the license is valid or not
        /// </summary>
        public Synergis.Common.Enumerations.LicenseValidity LicenseValidityValue
        {
            // Defaults to Never, which neither SetLicenseStatus nor ValidateLicense handles, so no
            // text or message appears until a license is processed.
            get { return (Synergis.Common.Enumerations.LicenseValidity)GetValue(LicenseValidityValueProperty); }
            set { SetValue(LicenseValidityValueProperty, value); }
        }



        // Using a DependencyProperty as the backing store for LicenseStatusValue.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty LicenseStatusValueProperty =
            DependencyProperty.Register("LicenseStatusValue", typeof(string), typeof(LicenseViewPresenter), new PropertyMetadata(string.Empty));

        // Using a DependencyProperty as the backing store for LicenseValidityValue.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty LicenseValidityValueProperty =
            DependencyProperty.Register("LicenseValidityValue", typeof(Synergis.Common.Enumerations.LicenseValidity), typeof(LicenseViewPresenter), new PropertyMetadata(Synergis.Common.Enumerations.LicenseValidity.Never));

        /// <summary>
        /// Set from configuration in the constructor. It gates building custom pages in
        /// UpdateLicense, listing them in GetOptionsLicensePages and updating their usage.
        /// </summary>
        public bool DisplayCustomPage { get; set; }

        /// <summary>Indicates either the communications license page is displayed or not on the License View</summary>
        public bool IsCommunicationsLicensePageDisplayed { get; internal set; }

        /// <summary>Loads a license</summary>
        /// <param name="license">The license string</param>
        /// <param name="validationKey">The validation key</param>
        public void LoadLicense(string license, string validationKey)
        {
            // Load new license
            SetLicense(license, false);

            // Set validation key for generating online activation
            if (string.IsNullOrEmpty(validationKey))
            {
                // With no key supplied, a new challenge is generated and ValidationKeyChanged is
                // raised. A supplied key is used as is and raises no event.
                Challenge = GetEncryptedChallenge();
                if (ValidationKeyChanged != null)
                {
                    ValidationKeyChanged.Invoke(this, EventArgs.Empty);
                }
            }
            else
            {
                Challenge = validationKey;
            }

            // SetLicense ran without an error dialog. If decryption failed, the validity checked
            // here is the one left by an earlier update.
            ValidateLicense(true);
        }
        /// <summary>Opens a license file</summary>
        public void OpenLicense()
        {
            // The using block disposes the WinForms dialog after ShowDialog returns.
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.CheckFileExists = true;
                openFileDialog.Multiselect = false;
                openFileDialog.DefaultExt = "*.lic";
                openFileDialog.Filter = "License|*.lic";
                openFileDialog.FileName = "license.lic";
                openFileDialog.InitialDirectory = null;
                DialogResult openLicenseResult = openFileDialog.ShowDialog();
                if (openLicenseResult == DialogResult.OK)
                {
                    // The file's content replaces the license, and LicenseChanged is raised only
                    // if it decrypts.
                    LoadLicenseFromFile(openFileDialog.FileName);
                    // Shows the message matching the resulting validity, so the user gets feedback
                    // after every successful pick.
                    ValidateLicense(true);
                }
                else if (openLicenseResult != DialogResult.Cancel)
                {
                    // Any result other than OK or Cancel is treated as a failure and is both
                    // logged and shown. Cancel stays silent.
                    GlobalLogManager.GetClassLogger(GetType()).Error?.Trace(TLanguage.GetString(TLanguageString.IDS_OPEN_FAILED));
                    EmoMessageBox.Show(TLanguage.GetString(TLanguageString.IDS_OPEN_FAILED), string.Empty, TLanguage.GetString(TLanguageString.IDS_BUTTON_CANCEL), EmoMessageBoxImage.Error, null, null);
                }
            }
        }
        /// <summary>Paste a license from the clipboard</summary>
        public void PasteLicense()
        {
            // Stays null if the clipboard read throws, so the check below then does nothing more.
            string license = null;
            try
            {
                license = Clipboard.GetText();
            }
            catch (Exception ex)
            {
                GlobalLogManager.GetClassLogger(GetType()).Error?.Trace(ex);
                EmoMessageBox.Show(TLanguage.GetString(TLanguageString.IDS_CLIPBOARD_PASTE_LICENSE), string.Empty, TLanguage.GetString(TLanguageString.IDS_BUTTON_CANCEL), EmoMessageBoxImage.Error, null, null);
            }

            // Short-circuit: empty clipboard text is ignored silently. SetLicense shows a format
            // error for text that cannot be decrypted.
            if (!string.IsNullOrEmpty(license) && SetLicense(license, true))
            {
                ValidateLicense(true);
                // Raised only after a successful decrypt. LoadLicense raises no LicenseChanged at
                // all.
                LicenseChanged.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Saves the validation key</summary>
        public void SaveValidationKey()
        {
            using (SaveFileDialog saveFileDialog = new SaveFileDialog())
            {
                saveFileDialog.DefaultExt = "*.vk";
                saveFileDialog.Filter = "Validation Key|*.vk";
                saveFileDialog.FileName = "ValidationKey.vk";
                saveFileDialog.InitialDirectory = null;
                DialogResult saveValidationKeyResult = saveFileDialog.ShowDialog();
                if (saveValidationKeyResult == DialogResult.OK)
                {
                    // Writes the current Challenge and then repeats the validity message for the
                    // loaded license.
                    SaveChallengeToFile(saveFileDialog.FileName);
                    ValidateLicense(true);
                }
                else if (saveValidationKeyResult != DialogResult.Cancel)
                {
                    GlobalLogManager.GetClassLogger(GetType()).Error?.Trace(TLanguage.GetString(TLanguageString.IDS_SAVE_FAILED));
                    EmoMessageBox.Show(TLanguage.GetString(TLanguageString.IDS_SAVE_FAILED), string.Empty, TLanguage.GetString(TLanguageString.IDS_BUTTON_CANCEL), EmoMessageBoxImage.Error, null, null);
                }
            }
        }
        /// <summary>Update the license pane with data from the given license information</summary>
        /// <param name="licenseInfo">The license information to display</param>
        public void UpdateLicense(Sentinel.Common.Interfaces.License.ITLicenseInfo licenseInfo)
        {
            // A null license becomes NotSet. This branch skips SetLicenseStatus and the page
            // updates, so the status text and pages keep their previous content.
            if (licenseInfo == null)
            {
                LicenseValidityValue = Synergis.Common.Enumerations.LicenseValidity.NotSet;
            }
            else
            {
                if (m_isValidationRequired)
                {
                    // Maps the manager's result: Valid and Expired carry over, and any other
                    // result becomes UnKnown.
                    switch (TLicenseMgr.IsValid(licenseInfo.ActualLicenseObject))
                    {
                        case Synergis.Common.Interfaces.License.LicenseValidationEnum.Valid:
                            LicenseValidityValue = Synergis.Common.Enumerations.LicenseValidity.Valid;
                            break;

                        case Synergis.Common.Interfaces.License.LicenseValidationEnum.Expired:
                            LicenseValidityValue = Synergis.Common.Enumerations.LicenseValidity.Expired;
                            break;

                        default:
                            LicenseValidityValue = Synergis.Common.Enumerations.LicenseValidity.UnKnown;
                            break;
                    }
                }
                else
                {
                    LicenseValidityValue = Synergis.Common.Enumerations.LicenseValidity.UnKnown;
                }

                // Derives the status text from the validity set above. For UnKnown it also
                // consults the overview page's expiration status.
                SetLicenseStatus();
                View.LicenseOverviewPage.Presenter.UpdateLicense(licenseInfo);

                // Each fixed product page receives the same license info and extracts its own
                // part.
                View.LicenseSecurityCenterPage.Presenter.UpdateLicense(licenseInfo);
                View.LicenseSynergisPage.Presenter.UpdateLicense(licenseInfo);
                View.LicenseMissionControlPage.Presenter.UpdateLicense(licenseInfo);
                View.LicenseOmnicastPage.Presenter.UpdateLicense(licenseInfo);
                View.LicenseAutoVuPage.Presenter.UpdateLicense(licenseInfo);
                View.LicensePlanManagerPage.Presenter.UpdateLicense(licenseInfo);
                View.LicenseMobilePage.Presenter.UpdateLicense(licenseInfo);
                // The communications page is updated only while
                // IsCommunicationsLicensePageDisplayed is true. That flag has an internal setter
                // and is not set in this class.
                if (IsCommunicationsLicensePageDisplayed)
                {
                    View.LicenseCommunicationsPage.Presenter.UpdateLicense(licenseInfo);
                }

                View.LicenseCertificatesPage.Presenter.UpdateLicense(licenseInfo);
                View.LicensePurchaseOrderPage.Presenter.UpdateLicense(licenseInfo);

                if (DisplayCustomPage)
                {
                    // Old custom pages are torn down first, so repeated updates do not pile up
                    // pages or handlers.
                    RemoveCustomPages();

                    // Reads only the first segment. If any link in the null-conditional chain is
                    // null, licenseEntries is null and no custom page is built.
                    IEnumerable<CustomLicenseEntry> licenseEntries = licenseInfo
                        ?.ActualLicenseObject
                        ?.Segments
                        ?.FirstOrDefault()
                        ?.Entries
                        ?.Where(x => x is CustomLicenseEntry)
                        ?.Cast<CustomLicenseEntry>();

                    // Generate the custom pages
                    if (licenseEntries != null)
                    {
                        // Entries with a null Value are dropped, then grouped by name. For
                        // example, entries named A, A and B give two groups with two and one
                        // entries.
                        var groupedLicenseEntries = licenseEntries
                                .Where(i => i?.Value != null)
                                .GroupBy(i => i.Value.GroupName);

                        foreach (var entryGroup in groupedLicenseEntries)
                        {
                            // A group gets a custom page unless its key parses as a GUID listed in
                            // Guids.LicenseCategory_KnownCategories. A null or non-GUID name fails
                            // TryParse and so also gets a page.
                            if (!Guid.TryParse(entryGroup.Key, out Guid groupGuid) || !Guids.LicenseCategory_KnownCategories.Contains(groupGuid))
                            {
                                // The icon comes from the first entry in the group that has one.
                                // Each of the two icon forms is picked on its own.
                                var groupIconUri = entryGroup.Select(x => x.Value.GroupIconUri).Where(x => x != null).FirstOrDefault();
                                var groupIcon64 = entryGroup.Select(x => x.Value.GroupIcon64).Where(x => x != null).FirstOrDefault();
                                var customPage = new LicenseCustomPage(entryGroup.First().Value.GroupName, groupIconUri, groupIcon64);
                                // The presenter is updated before AddCustomPage so its visibility
                                // test sees this license.
                                customPage.Presenter.UpdateLicense(licenseInfo);
                                AddCustomPage(customPage);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors the per-page setup in InitializeView. It registers the container, shows it when
        /// the page has supported licenses or a busted limit, and subscribes both events. It then
        /// adds the page to View.LicenseCustomPages, where RemoveCustomPages and UpdateLicenseUsage
        /// find it.
        /// </summary>
        private void AddCustomPage(LicenseCustomPage page)
        {
            UserControlContainer control = new UserControlContainer(page);
            m_controlAccessorHandle[page.Presenter] = control;

            if (page.Presenter.IsContainingSupportedLicenses || page.Presenter.IsLicenseLimitBusted)
            {
                LicenseSections.Add(control);
            }
            page.Presenter.LicenseListChanged += OnLicenseListCollectionChanged;
            page.Presenter.LicenseLimitBustedChanged += OnLicenseLimitBustedChanged;
            View.LicenseCustomPages.Add(page);
        }

        /// <summary>
        /// Undoes AddCustomPage for every page in View.LicenseCustomPages. The dictionary indexer
        /// throws KeyNotFoundException for a page that was never registered, so every page must
        /// have gone through AddCustomPage or InitializeView.
        /// </summary>
        private void RemoveCustomPages()
        {
            foreach (var customPage in View.LicenseCustomPages)
            {
                // Remove simply returns false for a page whose section was never shown.
                LicenseSections.Remove(m_controlAccessorHandle[customPage.Presenter]);
                m_controlAccessorHandle.Remove(customPage.Presenter);
                customPage.Presenter.LicenseListChanged -= OnLicenseListCollectionChanged;
                customPage.Presenter.LicenseLimitBustedChanged -= OnLicenseLimitBustedChanged;
            }
            // The list is cleared after the loop, because a collection cannot be changed while
            // foreach walks it.
            View.LicenseCustomPages.Clear();
        }

        /// <summary>
        /// Update the LicensePane with the values of the IBOSystemConfiguration object
        /// </summary>
        /// <param name="config"></param>
        public void UpdateLicenseUsage(Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOSystemConfiguration config)
        {
            // Pushes the same system configuration to each page so it can show usage against its
            // licensed counts. View must already be set.
            View.LicenseAutoVuPage.Presenter.UpdateLicenseUsage(config);
            View.LicenseOmnicastPage.Presenter.UpdateLicenseUsage(config);
            View.LicenseOverviewPage.Presenter.UpdateLicenseUsage(config);
            View.LicenseSecurityCenterPage.Presenter.UpdateLicenseUsage(config);
            View.LicenseSynergisPage.Presenter.UpdateLicenseUsage(config);
            View.LicenseMissionControlPage.Presenter.UpdateLicenseUsage(config);
            View.LicenseMobilePage.Presenter.UpdateLicenseUsage(config);
            if (IsCommunicationsLicensePageDisplayed)
            {
                View.LicenseCommunicationsPage.Presenter.UpdateLicenseUsage(config);
            }

            View.LicenseCertificatesPage.Presenter.UpdateLicenseUsage(config);
            View.LicensePurchaseOrderPage.Presenter.UpdateLicenseUsage(config);
            View.LicensePlanManagerPage.Presenter.UpdateLicenseUsage(config);

            if (DisplayCustomPage)
            {
                // Only when DisplayCustomPage is on, matching where custom pages are created.
                foreach (var customPage in View.LicenseCustomPages)
                {
                    customPage.Presenter.UpdateLicenseUsage(config);
                }
            }
        }
        #endregion
        #endregion

        #region Private methods
        /// <summary>Get the list of license page</summary>
        private List<OptionsLicensePage> GetOptionsLicensePages()
        {
            // The fixed options pages, in this order. The communications page is always included,
            // whatever IsCommunicationsLicensePageDisplayed says.
            var optionsLicensePages = new List<OptionsLicensePage>() { View.LicenseOmnicastPage, View.LicenseAutoVuPage, View.LicenseSecurityCenterPage, View.LicenseSynergisPage, View.LicenseMissionControlPage, View.LicenseMobilePage, View.LicensePlanManagerPage, View.LicenseCommunicationsPage };
            if (DisplayCustomPage)
            {
                foreach (var customPage in View.LicenseCustomPages)
                {
                    optionsLicensePages.Add(customPage);
                }
            }
            return optionsLicensePages;
        }

        /// <summary>
        /// Despite its name, it only shows the given text when asked. ValidateLicense also calls it
        /// for the valid case.
        /// </summary>
        private static void LicenseInvalid(bool showMessage, string errorMessage)
        {
            if (showMessage)
            {
                EmoMessageBox.Show(errorMessage, string.Empty, TLanguage.GetString(TLanguageString.IDS_BUTTON_CANCEL), EmoMessageBoxImage.Error, null, null);
            }
        }

        /// <summary>Loads a license from the given file</summary>
        /// <param name="filename">The filename to load the license from</param>
        private void LoadLicenseFromFile(string filename)
        {
            // The whole file is taken as the license string, and LicenseChanged is raised only
            // when it decrypts.
            using (StreamReader file = File.OpenText(filename))
            {
                string license = file.ReadToEnd();
                if (SetLicense(license, true))
                {
                    LicenseChanged.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>Saves the current challenge to a file</summary>
        /// <param name="filename">The filename to save the challenge to</param>
        private void SaveChallengeToFile(string filename)
        {
            // File.CreateText creates the file or overwrites an existing one with the challenge
            // text.
            using (StreamWriter file = File.CreateText(filename))
            {
                file.Write(Challenge);
            }
        }

        /// <summary>Update the current license with the given value</summary>
        /// <param name="value">The string representation of the license</param>
        /// <param name="displayError">Indicates whether the error dialog should be displayed or not</param>
        private bool SetLicense(string value, bool displayError)
        {
            // Update license, decrypt it to init UI
            m_license = value;
            // m_license is assigned before decrypting, so it keeps the string even when this
            // returns false.
            try
            {
                // The decrypted license is converted with AsLegacyLicense before UpdateLicense
                // refreshes validity, status and pages.
                UpdateLicense(TLicenseMgr.DecryptLicense(m_license).AsLegacyLicense());
                return true;
            }
            catch (Exception ex)
            {
                GlobalLogManager.GetClassLogger(GetType()).Error?.Trace(ex);
                if (displayError)
                {
                    EmoMessageBox.Show(TLanguage.GetString(TLanguageString.IDS_BAD_LICENCE_FORMAT), string.Empty, TLanguage.GetString(TLanguageString.IDS_BUTTON_CANCEL), EmoMessageBoxImage.Error, null, null);
                }
                // False tells PasteLicense and LoadLicenseFromFile to skip revalidation and
                // LicenseChanged.
                return false;
            }
        }

        /// <summary>Sets the license status text</summary>
        private void SetLicenseStatus()
        {
            // Cleared first, so a validity with no branch below, such as Never, leaves the text
            // empty.
            LicenseStatusValue = string.Empty;

            if (LicenseValidityValue == Synergis.Common.Enumerations.LicenseValidity.NotSet)
            {
                LicenseStatusValue = TLanguage.GetString(TLanguageString.IDS_LICENSE_STATUS_NO_LICENSE);
            }
            else if (LicenseValidityValue == Synergis.Common.Enumerations.LicenseValidity.Expired)
            {
                LicenseStatusValue = TLanguage.GetString(TLanguageString.IDS_BAD_LICENCE_FORMAT);
            }
            else if (LicenseValidityValue == Synergis.Common.Enumerations.LicenseValidity.Valid)
            {
                LicenseStatusValue = TLanguage.GetString(TLanguageString.IDS_LICENSE_IS_VALID);
            }
            else if (LicenseValidityValue == Synergis.Common.Enumerations.LicenseValidity.UnKnown)
            {
                // UnKnown is refined with the overview page's expiration status. Expiring turns
                // validity into Expired, so ValidateLicense then shows the expired message.
                if (View.LicenseOverviewPage.Presenter.ExpirationStatusValue == Synergis.Common.Enumerations.ExpirationStatus.Expiring)
                {
                    LicenseStatusValue = TLanguage.GetString(TLanguageString.IDS_EVALUATION_LICENSE_EXPIRING);
                    LicenseValidityValue = Synergis.Common.Enumerations.LicenseValidity.Expired;
                }
                else
                {
                    LicenseStatusValue = TLanguage.GetString(TLanguageString.IDS_LICENSE_HAS_CHANGED);
                }
            }
        }
        /// <summary>Ensures the license is still valid and shows a message box if needed</summary>
        /// <param name="showMessage">True to show the error message</param>
        private void ValidateLicense(bool showMessage)
        {
            // NotSet, Expired and Valid each show a message when showMessage is true. UnKnown and
            // Never show nothing.
            switch (LicenseValidityValue)
            {
                case Synergis.Common.Enumerations.LicenseValidity.NotSet:
                    LicenseInvalid(showMessage, TLanguage.GetString(TLanguageString.IDS_BAD_LICENCE_ENTRY));
                    break;

                case Synergis.Common.Enumerations.LicenseValidity.Expired:
                    LicenseInvalid(showMessage, TLanguage.GetString(TLanguageString.IDS_LICENSE_IS_EXPIRED));
                    break;

                case Synergis.Common.Enumerations.LicenseValidity.Valid:
                    LicenseInvalid(showMessage, TLanguage.GetString(TLanguageString.IDS_LICENSE_IS_VALID));
                    break;
            }
        }
        /// <summary>
        /// Reconciles every options page's section with its current state. Hidden pages with a
        /// registered container are removed, and visible ones are appended if absent.
        /// </summary>
        private void UpdateView()
        {
            if (View != null)
            {
                List<OptionsLicensePage> optionsLicensePages = GetOptionsLicensePages();
                foreach (OptionsLicensePage page in optionsLicensePages)
                {
                    UserControlContainer control = null;

                    if (m_controlAccessorHandle.ContainsKey(page.Presenter))
                    {
                        control = m_controlAccessorHandle[page.Presenter];
                    }
                    // A page that neither has supported licenses nor a busted limit loses its
                    // section, but only if it has a registered container.
                    if (!page.Presenter.IsLicenseLimitBusted && !page.Presenter.IsContainingSupportedLicenses && control != null)
                    {
                        LicenseSections.Remove(control);
                    }
                    else if (page.Presenter.IsContainingSupportedLicenses || page.Presenter.IsLicenseLimitBusted)
                    {
                        if (control == null)
                        {
                            // A page with no registered container gets a new one that is not
                            // stored in the dictionary.
                            control = new UserControlContainer(page);
                        }

                        if (!LicenseSections.Contains(control))
                        {
                            // Appends at the end, unlike OnLicenseListCollectionChanged, which
                            // inserts before the last section.
                            LicenseSections.Add(control);
                        }
                    }
                }
            }
        }
        #endregion

        #region Handlers
        /// <summary>
        /// Handler that adds or removes the section of a page when its license list changes
        /// </summary>
        /// <param name="sender">The page presenter whose license list changed</param>
        /// <param name="e">The collection change arguments</param>
        private void OnLicenseListCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Only page presenters are handled. Any other sender is ignored.
            if (sender is LicensePagePresenter)
            {
                LicensePagePresenter haveStaticSection = (LicensePagePresenter)sender;

                // Options page presenters count as showable with supported licenses or a busted
                // limit. Other presenters count only supported licenses.
                bool haveStaticProduct = haveStaticSection is OptionsLicensePagePresenter optionsPagePresenter ? optionsPagePresenter.IsContainingSupportedLicenses || optionsPagePresenter.IsLicenseLimitBusted : haveStaticSection.IsContainingSupportedLicenses;

                // The indexer throws if the sender was never registered. Every subscription is
                // made next to its registration in InitializeView and AddCustomPage.
                UserControlContainer section = m_controlAccessorHandle[haveStaticSection];

                // The section is removed only when it is present and not showable, and added only
                // when it is showable and absent. Repeated events are therefore harmless.
                bool sectionCheck = !haveStaticProduct && LicenseSections.Contains(section);
                bool sectionAddCheck = haveStaticProduct && !LicenseSections.Contains(m_controlAccessorHandle[haveStaticSection]);

                if (sectionCheck)
                {
                    LicenseSections.Remove(section);
                }
                else if (sectionAddCheck)
                {
                    // Add before the last section
                    if (LicenseSections.Count > 1)
                    {
                        // Inserting at Count - 1 keeps the last section, the purchase order page,
                        // at the end. With three sections, the page goes to index 2 and the last
                        // one moves to index 3.
                        LicenseSections.Insert(LicenseSections.Count - 1, section);
                    }
                    else
                    {
                        // With zero or one section there is no last item to protect, so the
                        // section is appended.
                        LicenseSections.Add(section);
                    }
                }
            }
        }
        #endregion 

        #region Events
        /// <summary>Fires when the current license has changed</summary>
        public event EventHandler LicenseChanged;

        /// <summary>Fires when the validation key has changed</summary>
        public event EventHandler ValidationKeyChanged;
        /// <summary>
        /// A limit-busted change can affect any options page, so the full reconcile in UpdateView
        /// runs.
        /// </summary>
        private void OnLicenseLimitBustedChanged(object sender, EventArgs<bool> e)
        {
            UpdateView();
        }
        #endregion
    }
}
