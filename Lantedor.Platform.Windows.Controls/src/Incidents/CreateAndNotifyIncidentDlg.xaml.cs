/*
 * A dialog for choosing who is notified about an incident: entities picked in an embedded entity
 * browser plus e-mail addresses typed as free text. Every change to either source re-runs
 * ValidateEmails. That method sets IsSelectionValid when at least one entity or one valid address
 * exists, then lets ValidateSelection subscribers veto the result. Initialize must be called with
 * a workspace before use, because it initializes the browser and computes CanSendEmailExternally.
 * OK or a double-click on a valid selection closes the dialog with a true DialogResult, and
 * Dispose unhooks and releases the browser once.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Lantedor.Platform.Common;
using Lantedor.Platform.Common.Core.Email;
using Lantedor.Sentinel.Common.XmlBusinessObjects.ExternalSystem.Simulation.LantedorProtocol;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Platform.Windows.Controls.Incidents
{
    /// <summary>
    /// Interaction logic for CreateAndNotifyIncidentDlg.xaml
    /// </summary>
    public partial class CreateAndNotifyIncidentDlg
    {
        #region DependencyProperties

        /// <summary>
        /// Metadata defaults are evaluated once, when the static field is initialized, so every
        /// instance shares the same default text until ActionText is set.
        /// </summary>
        public static readonly DependencyProperty ActionTextProperty =
            DependencyProperty.Register("ActionText", typeof(string), typeof(CreateAndNotifyIncidentDlg), new PropertyMetadata(TLanguage.GetString(25)));

        /// <summary>
        /// Stays false until Initialize computes it from the feature flag and the user's privilege.
        /// </summary>
        public static readonly DependencyProperty CanSendEmailExternallyProperty =
            DependencyProperty.Register("CanSendEmailExternally", typeof(bool), typeof(CreateAndNotifyIncidentDlg), new PropertyMetadata(default(bool)));

        public static readonly DependencyProperty ExternalEmailsProperty =
            DependencyProperty.Register("ExternalEmails", typeof(string), typeof(CreateAndNotifyIncidentDlg), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Starts false and changes only through ValidateEmails, so OK and double-click stay
        /// inactive until something is selected or typed.
        /// </summary>
        public static readonly DependencyProperty IsSelectionValidProperty =
            DependencyProperty.Register("IsSelectionValid", typeof(bool), typeof(CreateAndNotifyIncidentDlg), new PropertyMetadata(false));

        #endregion

        #region Fields
        /// <summary>
        /// Makes the body of Dispose run at most once, even if Dispose is called repeatedly.
        /// </summary>
        private bool m_disposed;
        #endregion

        #region Constructors

        public CreateAndNotifyIncidentDlg()
        {
            // Must come first, because InitializeComponent creates the named XAML elements,
            // including m_recipientEntityBrowser, that the handlers below attach to.
            InitializeComponent();

            // Set event handlers
            m_recipientEntityBrowser.SelectionChanged += OnEntityBrowserSelectionChanged;
            m_recipientEntityBrowser.ItemDoubleClick += OnEntityBrowserItemDoubleClick;

            FlowDirection = TLanguage.CultureFlowDirection;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the Action text.
        /// </summary>
        public string ActionText
        {
            get
            {
                return (string)GetValue(ActionTextProperty);
            }
            set
            {
                SetValue(ActionTextProperty, value);
            }
        }

        public bool CanSendEmailExternally
        {
            get
            {
                return (bool)GetValue(CanSendEmailExternallyProperty);
            }
            set
            {
                SetValue(CanSendEmailExternallyProperty, value);
            }
        }

        /// <summary>
        /// Gets the selectable entity types.
        /// </summary>
        public IEntityTypeCollectionData EntityTypes
        {
            // Reads through to the browser's own collection instead of keeping a separate one.
            get { return m_recipientEntityBrowser.EntityTypes; }
        }

        public string ExternalEmails
        {
            get { return (string)GetValue(ExternalEmailsProperty); }
            set { SetValue(ExternalEmailsProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the current selection is valid.
        /// </summary>
        public bool IsSelectionValid
        {
            get
            {
                return (bool)GetValue(IsSelectionValidProperty);
            }
            set
            {
                SetValue(IsSelectionValidProperty, value);
            }
        }

        public List<Guid> SelectedEntities
        {
            get
            {
                // Read live from the browser on each access, so ValidateEmails always sees the
                // current selection.
                return m_recipientEntityBrowser.SelectedEntities;
            }
        }

        /// <summary>
        /// The same list instance for the dialog's lifetime; UpdateLooseEmailRecipients refills it
        /// in place.
        /// </summary>
        public List<string> LooseEmailRecipients { get; } = new List<string>();

        /// <summary>
        /// Occurs when validating the current Entity selection.
        /// </summary>
        public event EventHandler<BoolEventArgs> ValidateSelection;

        #endregion

        #region Methods

        /// <summary>
        /// Validates the dialog when the Ok is clicked.
        /// </summary>
        private void OnButtonOkClick(object sender, RoutedEventArgs e)
        {
            // DialogResult is set before Close so that the caller's ShowDialog returns true.
            DialogResult = true;
            Close();
        }

        private void OnEntityBrowserItemDoubleClick(object sender, EntityBrowser.ItemDoubleClickEventArgs e)
        {
            // An invalid selection leaves the event unhandled, so the browser treats the
            // double-click normally.
            if (IsSelectionValid)
            {
                e.Handled = true;
                // WPF throws InvalidOperationException when DialogResult is set on a window that
                // is not showing as a dialog, so it is set only while visible.
                if (IsVisible)
                {
                    DialogResult = true;
                }
                Close();
            }
        }

        /// <summary>
        /// Handles the MultiViewEntityBrowser SelectionChanged event.
        /// </summary>
        private void OnEntityBrowserSelectionChanged(object sender, EventArgs e)
        {
            ValidateEmails();
        }

        private void OnExternalEmailsChanged(object sender, EventArgs e)
        {
            // The list must be refreshed before validating, because ValidateEmails counts
            // LooseEmailRecipients; swapping the calls would validate against the previous text.
            UpdateLooseEmailRecipients(m_externalRecipient.Text);
            ValidateEmails();
        }

        /// <summary>
        /// Initializes the view according to the specified workspace.
        /// </summary>
        public override void Initialize(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace)
        {
            base.Initialize(workspace);
            m_recipientEntityBrowser.Initialize(workspace);

            Lantedor.Platform.Common.PlatformUIFeatureFlags.EventToActionFlags flags = Proxy.FeatureFlagManager.GetCategory<Lantedor.Platform.Common.PlatformUIFeatureFlags.EventToActionFlags>();
            // True only when the flag category exists, its flag is true, and the privilege is
            // granted somewhere; a null category makes the comparison false.
            CanSendEmailExternally = (flags?.SendEmailExternalRecipientsFlag == true) && workspace.Proxy.SecurityTokenManager.IsPrivilegeGrantedAnywhereToCurrentUser(Privilege.SendEmailToExternalRecipients);
        }

        protected override void Dispose(bool disposing)
        {
            // The base class is disposed first, then this class's own resources.
            base.Dispose(disposing);
            if (disposing)
            {
                if (!m_disposed)
                {
                    if (m_recipientEntityBrowser != null)
                    {
                        m_recipientEntityBrowser.SelectionChanged -= OnEntityBrowserSelectionChanged;
                        m_recipientEntityBrowser.ItemDoubleClick -= OnEntityBrowserItemDoubleClick;
                        m_recipientEntityBrowser.Dispose();
                        // Nulling the field lets the null check above skip the browser on any
                        // later call.
                        m_recipientEntityBrowser = null;
                    }

                    m_disposed = true;
                }
            }
        }

        private void UpdateLooseEmailRecipients(string externalRecipientsText)
        {
            // Clearing first makes the list reflect only the current text; just the addresses
            // returned by GetValidEmails are kept, so invalid entries never count toward validity.
            LooseEmailRecipients.Clear();
            LooseEmailRecipients.AddRange(EmailValidationRule.GetValidEmails(externalRecipientsText));
        }

        /// <summary>
        /// Validates the Entities selection.
        /// </summary>
        private void ValidateEmails()
        {
            // For example, zero selected entities and one valid typed address give 1 > 0, so the
            // selection is valid.
            IsSelectionValid = SelectedEntities.Count > 0 || LooseEmailRecipients.Count > 0;

            // Subscribers share one args object that starts at true, so any handler may set it to
            // false; with several handlers, the last one to write wins.
            if (IsSelectionValid && ValidateSelection != null)
            {
                var valideEventArgs = new BoolEventArgs(true);
                ValidateSelection(this, valideEventArgs);

                IsSelectionValid = valideEventArgs.Value;
            }
        }

        #endregion
    }
}
