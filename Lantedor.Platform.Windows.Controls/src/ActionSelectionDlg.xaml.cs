using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Actions;
using Lantedor.Threading;
using Lantedor.Threading.Tasks;
using Lantedor.Synergis.Common.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// This dialog is used to select and configure an action.
    /// </summary>
    public partial class ActionSelectionDlg
    {
        #region DependencyProperties

        public static readonly DependencyProperty DescriptionProperty =
            DependencyProperty.Register(nameof(Description), typeof(string), typeof(ActionSelectionDlg), new PropertyMetadata(null, OnPropertyDescriptionChanged));

        public static readonly DependencyProperty DisplayEmailNotConfiguredMessageProperty =
            DependencyProperty.Register(nameof(DisplayEmailNotConfiguredMessage), typeof(bool), typeof(ActionSelectionDlg), new PropertyMetadata(false, OnDisplayEmailNotConfiguredMessagePropertyChanged));

        public static readonly DependencyProperty IsActionValidProperty =
            DependencyProperty.Register(nameof(IsActionValid), typeof(bool), typeof(ActionSelectionDlg), new PropertyMetadata(false, OnPropertyIsActionValidChanged, OnPropertyIsActionValidCoerceValue));

        public static readonly DependencyProperty SupportsDescriptionProperty =
            DependencyProperty.Register(nameof(SupportsDescription), typeof(bool), typeof(ActionSelectionDlg), new PropertyMetadata(false));

        public static readonly DependencyProperty BackgroundColorProperty =
            DependencyProperty.Register(nameof(BackgroundColor), typeof(Brush), typeof(ActionSelectionDlg), new PropertyMetadata(Brushes.Transparent));

        #endregion DependencyProperties

        private bool m_descriptionChangedByUser;

        private IServerInformationService m_serverInformationService;
        private DispatcherDebouncer m_debouncerUpdateMailServer;

        #region Properties

        /// <summary>
        /// Gets the selected action.
        /// </summary>
        public Synergis.Routables.Actions.RoutableAction Action => ParameterizedAction?.Action;

        /// <summary>
        /// Gets the selected parameterized action.
        /// </summary>
        public ParameterizedAction ParameterizedAction { get; private set; }

        /// <summary>
        /// Gets or sets the custom description.
        /// </summary>
        public string Description
        {
            get { return (string)GetValue(DescriptionProperty); }
            set { SetValue(DescriptionProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the email not configured message is displayed.
        /// </summary>
        public bool DisplayEmailNotConfiguredMessage
        {
            get { return (bool)GetValue(DisplayEmailNotConfiguredMessageProperty); }
            set { SetValue(DisplayEmailNotConfiguredMessageProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the action is valid.
        /// </summary>
        public bool IsActionValid
        {
            get { return (bool)GetValue(IsActionValidProperty); }
            set { SetValue(IsActionValidProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the email server is mandatory.
        /// </summary>
        public bool IsEmailServerMandatory
        {
            // This returns false instead of throwing before the named control exists. The setter
            // likewise ignores values assigned at that point.
            get { return m_actionSelectionCtl?.IsEmailServerMandatory ?? false; }
            set
            {
                if (m_actionSelectionCtl != null)
                    m_actionSelectionCtl.IsEmailServerMandatory = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the description is supported.
        /// </summary>
        public bool SupportsDescription
        {
            get { return (bool)GetValue(SupportsDescriptionProperty); }
            set { SetValue(SupportsDescriptionProperty, value); }
        }

        public IEnumerable<Lantedor.Windows.Controls.ITokenItem> Tokens
        {
            get => m_actionSelectionCtl.Tokens;
            set => m_actionSelectionCtl.Tokens = value;
        }

        public Brush BackgroundColor
        {
            get { return (Brush)GetValue(BackgroundColorProperty); }
            set { SetValue(BackgroundColorProperty, value); }
        }

        #endregion Properties

        /// <summary>
        /// Constructor.
        /// </summary>
        public ActionSelectionDlg()
        {
            InitializeComponent();
            // The callback is raised on this window's Dispatcher. The check waits 15 seconds after
            // the last Trigger call.
            m_debouncerUpdateMailServer = new DispatcherDebouncer(OnDebounceUpdateMailServerMessage, TimeSpan.FromSeconds(15), Dispatcher);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_actionSelectionCtl?.Dispose();
                // The debouncer is created in the constructor, so it is never null here.
                m_debouncerUpdateMailServer.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Events

        private static void OnPropertyDescriptionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ActionSelectionDlg)?.OnDescriptionChanged();
        }

        private static void OnPropertyIsActionValidChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ActionSelectionDlg)?.OnIsActionValidChanged();
        }

        private static object OnPropertyIsActionValidCoerceValue(DependencyObject d, object baseValue)
        {
            // IsActionValid is coerced through OnIsActionValidCoerceValue, so a missing
            // description forces it to false whatever value was assigned. Values of any other type
            // pass through unchanged.
            return (d as ActionSelectionDlg) is ActionSelectionDlg dialog && baseValue is bool baseValueBool ? dialog.OnIsActionValidCoerceValue(baseValueBool) : baseValue;
        }

        private void OnDebounceUpdateMailServerMessage()
        {
            TaskEx.FireAndForget(UpdateMailServerMessageAsync());
        }

        /// <summary>
        /// Occurs when the action selection control action is modified.
        /// </summary>
        private void OnActionSelectionCtlActionModified(object sender, EventArgs e)
        {
            var retrievedAction = m_actionSelectionCtl.RetrieveAction();

            // The description is replaced with the action's name only when the user has not typed
            // one, or when the text is blank. A description the user typed survives switching
            // between actions.
            if (string.IsNullOrWhiteSpace(Description) || !m_descriptionChangedByUser)
            {
                //Update Description only if action type is different
                if (Action == null || Action.ActionType != m_actionSelectionCtl.ActionType)
                {
                    if (retrievedAction != null)
                    {
                        Description = TLanguage.GetString(retrievedAction.ActionName);
                        // The text was set by code and not by the user, so later type changes may
                        // overwrite it again.
                        m_descriptionChangedByUser = false;
                    }
                }
            }

            // Automation parameters carry over from the previous ParameterizedAction, so picking a
            // new action does not discard them.
            ParameterizedAction = new ParameterizedAction(retrievedAction, ParameterizedAction?.AutomationParameters);
            IsActionValid = m_actionSelectionCtl.IsActionConfigCtlStateValid;

            // Each change restarts the 15-second debounce, so the mail server query runs only once
            // edits have settled.
            m_debouncerUpdateMailServer.Trigger();
        }

        private void OnButtonOkClicked(object sender, RoutedEventArgs e)
        {
            // The action is read again from the control rather than taken from the last
            // modification event, so the result reflects the control's current state. Automation
            // parameters are kept.
            ParameterizedAction = new ParameterizedAction(m_actionSelectionCtl.RetrieveAction(), ParameterizedAction?.AutomationParameters);
            DialogResult = true;
            Close();
        }

        private void OnDescriptionChanged()
        {
            // Changing the description re-runs the IsActionValid coercion. Without this call, the
            // OK button would keep its old enabled state after the text is cleared or filled.
            CoerceValue(IsActionValidProperty);
            ChangeBackgroundForEmptyText();
        }

        private bool OnIsActionValidCoerceValue(bool baseValue)
        {
            // When descriptions are supported, an empty or whitespace-only description always
            // makes the action invalid, even if the configuration control reports a valid state.
            if (SupportsDescription && string.IsNullOrWhiteSpace(Description))
            {
                return false;
            }

            return baseValue;
        }

        private void OnIsActionValidChanged()
        { }

        private void OnDescriptionChangedByUser(object sender, KeyEventArgs e)
        {
            // This is set on any key press in the description box, including keys that do not
            // change the text. Only OnActionSelectionCtlActionModified clears it.
            m_descriptionChangedByUser = true;
        }

        private static void OnDisplayEmailNotConfiguredMessagePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ActionSelectionDlg)?.OnDisplayEmailNotConfiguredMessageChanged();
        }

        private void OnDisplayEmailNotConfiguredMessageChanged()
        {
            if (m_actionSelectionCtl != null)
            {
                // The flag is inverted: showing the warning means the email configuration is
                // marked invalid on the control.
                m_actionSelectionCtl.IsEmailConfigurationValid = !DisplayEmailNotConfiguredMessage;
            }
        }

        #endregion Events

        #region Methods

        /// <summary>
        /// Initializes this dialog.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="actionUsage">The action usage to display.</param>
        /// <param name="supportsDescription">Specifies whether action description is supported.</param>
        public void Initialize(IWorkspace workspace, ActionUsage actionUsage, bool supportsDescription)
        {
            // First create the controls
            base.Initialize(workspace);

            // Initializes at least the ctl to display the create link
            m_actionSelectionCtl.Initialize(workspace, actionUsage, supportsDescription);

            // we're using the action creation path, let's create the parameter action here
            ParameterizedAction = new ParameterizedAction(null, null);
            // The control receives a ParameterizedAction with no action and no parameters, which
            // starts it in the creation state.
            m_actionSelectionCtl.UpdateAction(ParameterizedAction);

            SupportsDescription = supportsDescription;

            // This stays null when there is no main server. In that case the mail server check
            // never queries and the warning is cleared.
            m_serverInformationService = Proxy.EntityManager.MainServer?.GetServerInformationService();
        }

        /// <summary>
        /// Initializes this dialog for editing an action.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="actionUsage">The action usage to display.</param>
        /// <param name="action">The action to modify.</param>
        /// <param name="description">The action description.</param>
        public void Initialize(IWorkspace workspace, ActionUsage actionUsage, Synergis.Routables.Actions.RoutableAction action, string description)
        {
            // The overload with supportsDescription set to true runs first and resets
            // ParameterizedAction. This method then overwrites it with the action being edited.
            Initialize(workspace, actionUsage, true);
            ParameterizedAction = new ParameterizedAction(action, null);
            m_actionSelectionCtl.UpdateAction(ParameterizedAction);
            SupportsDescription = true;
            // Description is assigned after SupportsDescription, so the validity coercion and
            // background update see the final flag.
            Description = description;
        }

        /// <summary>
        /// Initializes this dialog for editing an action.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="actionUsage">The action usage to display.</param>
        /// <param name="action">The action to modify.</param>
        public void Initialize(IWorkspace workspace, ActionUsage actionUsage, Synergis.Routables.Actions.RoutableAction action)
        {
            // After the shared setup, SupportsDescription is set back to false. The empty
            // description therefore neither blocks OK nor colours the text box.
            Initialize(workspace, actionUsage, true);
            ParameterizedAction = new ParameterizedAction(action, null);
            m_actionSelectionCtl.UpdateAction(ParameterizedAction);
            SupportsDescription = false;
        }

        /// <summary>
        /// Initializes this dialog for editing a parameterized action.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="actionUsage">The action usage to display.</param>
        /// <param name="action">The action to modify, including automation parameters.</param>
        public void Initialize(IWorkspace workspace, ActionUsage actionUsage, ParameterizedAction action)
        {
            Initialize(workspace, actionUsage, true);
            // The caller's instance is stored as-is, so its automation parameters are kept for
            // later rebuilds.
            ParameterizedAction = action;
            m_actionSelectionCtl.UpdateAction(ParameterizedAction);
            SupportsDescription = false;
        }

        /// <summary>
        /// Updates the source entity information for the ActionSelectionCtl.
        /// </summary>
        /// <param name="sourceEntityType">The source entity type.</param>
        /// <param name="eventTypeData">The source entity event type information.</param>
        public void UpdateSource(EntityTypeData sourceEntityType, Synergis.Common.Config.EventTypeData eventTypeData)
        {
            m_actionSelectionCtl.UpdateSource(sourceEntityType, eventTypeData);
            // The action is pushed again after the source changes, so the control can rebuild its
            // view for the new source.
            m_actionSelectionCtl.UpdateAction(ParameterizedAction);
        }


        /// <summary>
        /// Updates the source entity information for the ActionSelectionCtl.
        /// </summary>
        /// <param name="sourceIdentities">The source identities to populate in the link actions.</param>
        public void UpdateSource(IEnumerable<SourceIdentity> sourceIdentities)
        {
            m_actionSelectionCtl.UpdateSource(sourceIdentities);
            m_actionSelectionCtl.UpdateAction(ParameterizedAction);
        }

        #endregion
        #region Mail Server Message

        private async System.Threading.Tasks.Task UpdateMailServerMessageAsync()
        {
            // The default is false. The warning is hidden when the control or service is missing,
            // or when the action type does not need mail.
            var newValue = false;

            // We may not be initialized yet when this event is raised, so check for null
            if (m_actionSelectionCtl is not null && m_serverInformationService is not null)
            {
                if (RequireMailServer(m_actionSelectionCtl.ActionType))
                {
                    try
                    {
                        // This runs on the debouncer's callback, and FireAndForget is applied to
                        // the task. Exceptions from the query are caught below rather than
                        // surfaced.
                        bool isSmtpServerConfigured = await m_serverInformationService.IsSmtpServerConfigured();

                        newValue = !isSmtpServerConfigured;
                    }
                    catch
                    {
                        // Could not get mail configuration.
                        // The configuration may not be available because the user might not be logged in, the service is unavailable or there was an error.
                        newValue = false;
                    }
                }
            }

            // The property is set through the Dispatcher because the code after the await may not
            // run on the UI thread.
            Dispatcher.SafeInvoke(() => DisplayEmailNotConfiguredMessage = newValue);
        }

        private bool RequireMailServer(ActionType actionType)
        {
            // Only these three action types trigger the SMTP check.
            return actionType == ActionType.GenerateReport ||
                   actionType == ActionType.ForwardLprEvent ||
                   actionType == ActionType.SendEmail;
        }

        #endregion Mail Server Message

        private void ChangeBackgroundForEmptyText()
        {
            // This follows the same rule as the validity coercion, so the red background and the
            // disabled OK button appear together.
            if (SupportsDescription && string.IsNullOrWhiteSpace(Description))
            {
                BackgroundColor = Brushes.DarkRed;
            }
            else
            {
                BackgroundColor = Brushes.Transparent;
            }
        }
    }
}
