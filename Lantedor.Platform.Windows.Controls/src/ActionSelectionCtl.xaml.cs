namespace Lantedor.Platform.Windows.Controls
{
    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using Lantedor.Platform.Interfaces.Actions;
    using Lantedor.Synergis.Common;
    using Lantedor.Synergis.Common.Config;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces;
    using Lantedor.Synergis.Common.Interfaces.Actions;
    using Lantedor.Synergis.Common.Interfaces.Components;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
    using Lantedor.Synergis.Routables.Actions;
    using Lantedor.Synergis.Routables.Events;
    using Lantedor.Synergis.Windows.Data.Actions;
    using Lantedor.Windows.Controls;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Media;

    /// <summary>
    /// Action selection control.
    /// </summary>
    public partial class ActionSelectionCtl : UserControl, IDisposable
    {
        /// <summary>
        /// Event fired when action is modified.
        /// </summary>
        public event EventHandler ActionModified;

        /// <summary>
        /// Dependency property for ActionType.
        /// </summary>
        public static readonly DependencyProperty ActionTypeProperty =
            DependencyProperty.Register("ActionType", typeof(ActionType), typeof(ActionSelectionCtl), new PropertyMetadata(default(ActionType)));

        /// <summary>
        /// Whether to display a message saying that the email is not correctly configured.
        /// </summary>
        public static readonly DependencyProperty DisplayEmailNotConfiguredMessageProperty =
            DependencyProperty.Register("DisplayEmailNotConfiguredMessage", typeof(bool), typeof(ActionSelectionCtl), new PropertyMetadata(false));

        /// <summary>
        /// Whether to display a message saying that the custom action is not available.
        /// </summary>
        public static readonly DependencyProperty DisplayCustomActionNoUiComponentMessageProperty =
            DependencyProperty.Register("DisplayCustomActionNoUiComponentMessage", typeof(bool), typeof(ActionSelectionCtl), new PropertyMetadata(false));

        /// <summary>
        /// Dependency property for IsCompact.
        /// </summary>
        public static readonly DependencyProperty IsCompactProperty =
            DependencyProperty.Register("IsCompact", typeof(bool), typeof(ActionSelectionCtl), new PropertyMetadata(false, OnPropertyIsCompactChanged));

        /// <summary>
        /// Dependency property for IsEmailConfigurationValid.
        /// </summary>
        public static readonly DependencyProperty IsEmailConfigurationValidProperty =
            DependencyProperty.Register("IsEmailConfigurationValid", typeof(bool), typeof(ActionSelectionCtl), new PropertyMetadata(true));

        /// <summary>
        /// Dependency property for Tokens.
        /// </summary>
        public static readonly DependencyProperty TokensProperty =
            DependencyProperty.Register("Tokens", typeof(IEnumerable<ITokenItem>), typeof(ActionSelectionCtl), new PropertyMetadata(OnTokensPropertyChanged));

        private static readonly DependencyProperty MissingPrivilegesErrorProperty =
            DependencyProperty.Register("MissingPrivilegesError", typeof(string), 
                typeof(ActionSelectionCtl), new PropertyMetadata(string.Empty));

        private readonly ObservableCollection<string> m_warningMessages = new ObservableCollection<string>();
        private readonly List<SourceIdentity> m_sourceIdentities = new List<SourceIdentity>();

        private RoutableAction m_action;
        private IActionConfigCtl m_actionCtl;
        private ActionUsage m_actionUsage;
        private bool m_persistedHotAction;
        private Guid m_selectedCustomActionType;
        private AutomationParameters m_automationParameters;
        private bool m_isUpdatingCtl;

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionSelectionCtl"/> class.
        /// </summary>
        public ActionSelectionCtl()
        {
            this.WarningMessages = new ReadOnlyObservableCollection<string>(this.m_warningMessages);
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets the action type that is selected in the combo box.
        /// </summary>
        public ActionType ActionType
        {
            get { return (ActionType)this.GetValue(ActionTypeProperty); }
            set { this.SetValue(ActionTypeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the conditional entity type.
        /// </summary>
        public EntityTypeData ConditionalEntityType { get; set; }

        /// <summary>
        /// Gets or sets whether to display a message saying that the email is not correctly configured.
        /// </summary>
        public bool DisplayEmailNotConfiguredMessage
        {
            get => (bool)this.GetValue(DisplayEmailNotConfiguredMessageProperty);
            set => SetValue(DisplayEmailNotConfiguredMessageProperty, value);
        }

        /// <summary>
        /// Gets or sets whether to display a message saying that the custom action is not available.
        /// </summary>
        public bool DisplayCustomActionNoUiComponentMessage
        {
            get => (bool)this.GetValue(DisplayCustomActionNoUiComponentMessageProperty);
            set => SetValue(DisplayCustomActionNoUiComponentMessageProperty, value);
        }

        /// <summary>
        /// Gets whether the state of the configuration control is valid.
        /// </summary>
        public bool IsActionConfigCtlStateValid
        {
            get
            {
                // Valid only when a config control exists, reports a valid state, the email server
                // requirement is met, and the logged-on user has sufficient access levels for the
                // retrieved action. RetrieveAction also refreshes m_action as a side effect.
                if (this.m_actionCtl != null && this.m_actionCtl.IsStateValid)
                {
                    if (!IsEmailServerMandatory || this.IsEmailConfigurationValid)
                    {
                        return Proxy.SecurityManager.AreAccessLevelsOnLoggedOnUserSufficient(this.RetrieveAction());
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Gets or sets whether the email is correctly configured.
        /// </summary>
        public bool IsEmailConfigurationValid
        {
            get =>  (bool)this.GetValue(IsEmailConfigurationValidProperty);
            set => SetValue(IsEmailConfigurationValidProperty, value);
        }

        /// <summary>
        /// Indicates whether the control should be compacted properly.
        /// </summary>
        public bool IsCompact
        {
            get => (bool)GetValue(IsCompactProperty);
            set => SetValue(IsCompactProperty, value);
        }

        /// <summary>
        /// Gets or sets whether the email server is mandatory.
        /// </summary>
        public bool IsEmailServerMandatory { get; set; }

        /// <summary>
        /// Gets the source entity type from the first source identity found.
        /// </summary>
        /// <remarks>
        /// This value is meant to be used only until the time we change the UI to allow 
        /// selecting a source entity type along with the event type.
        /// </remarks>
        public EntityTypeData SourceEntityType => SourceIdentities?.FirstOrDefault()?.EntityTypeDatas?.FirstOrDefault() ?? new EntityTypeData(EntityType.None);

        /// <summary>
        /// Gets the source event type from the first source identity.
        /// </summary>
        /// <remarks>
        /// This value is meant to be used only until the time we change the UI to allow 
        /// selecting a source entity type along with the event type.
        /// </remarks>
        public EventTypeData SourceEventType => SourceIdentities?.FirstOrDefault()?.EventTypeData;

        /// <summary>
        /// Gets the source entity types.
        /// </summary>
        public IEnumerable<SourceIdentity> SourceIdentities
        {
            get => this.m_sourceIdentities;
            set
            {
                // The list is cleared and refilled instead of replaced, because SourceIdentities
                // returns this same instance; null leaves it empty.
                this.m_sourceIdentities.Clear();
                if (value != null)
                {
                    this.m_sourceIdentities.AddRange(value);
                }
            }
        }

        /// <summary>
        /// Gets the warning messages to display to the user.
        /// </summary>
        public ReadOnlyObservableCollection<string> WarningMessages { get; }

        private string MissingPrivilegesError
        {
            get { return (string)this.GetValue(MissingPrivilegesErrorProperty); }
            set { this.SetValue(MissingPrivilegesErrorProperty, value); }
        }

        /// <summary>
        /// Gets the action type item object that correspond to the current control. 
        /// </summary>
        public ActionTypeItem SelectedActionTypeItem { get; set; }

        /// <summary>
        /// Gets or sets the available tokens in the action control.
        /// </summary>
        public IEnumerable<ITokenItem> Tokens
        {
            get => (IEnumerable<ITokenItem>)this.GetValue(TokensProperty);
            set => this.SetValue(TokensProperty, value);
        }

        private IDatastoreProxy Proxy { get; set; }

        private IWorkspace Workspace { get; set; }

        /// <summary>
        /// Subscribes to action type selection changed events.
        /// </summary>
        public void SubscribeActions()
        {
            this.m_actionBrowser.SelectionChanged += this.OnSelectedActionTypeItemChanged;
        }

        /// <summary>
        /// Unsubscribes from action type selection changed events.
        /// </summary>
        public void UnsubscribeActions()
        {
            this.m_actionBrowser.SelectionChanged -= this.OnSelectedActionTypeItemChanged;
        }

        /// <summary>
        /// The <see cref = "IDisposable" /> methods.
        /// </summary>
        public void Dispose()
        {
            // Unsubscribes from the proxy and browser before disposing the config control, so no
            // handler runs on a control that is being torn down.
            this.UnsubscribeProxy();
            this.UnsubscribeActions();

            if (this.m_actionCtl != null)
            {
                if (m_actionCtl is IDisposable)
                {
                    (m_actionCtl as IDisposable).Dispose();
                }
                this.m_actionCtl.Modified -= this.OnActionConfigCtlModified;
                this.m_actionCtl = null;
                m_configCtlPresenter.Content = null;
            }
        }

        private static void OnPropertyIsCompactChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ActionSelectionCtl ctl)
            {
                ctl.OnIsCompactChanged();
            }
        }

        private static void OnTokensPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ActionSelectionCtl ctl)
            {
                ctl.OnTokensChanged();
            }
        }

        private void OnActionConfigCtlModified(object sender, EventArgs e)
        {
            this.OnActionModified();
            this.UpdateWarningMessages();
        }

        private void OnActionModified()
        {
            ActionModified?.Invoke(this, EventArgs.Empty);
        }

        private void OnIsCompactChanged()
        {
            if (IsCompact)
            {
                this.m_firstRow.Height = GridLength.Auto;
            }
            else
            {
                this.m_firstRow.Height = new GridLength(1, GridUnitType.Star);
            }
        }

        private void OnTokensChanged()
        {
            if (this.m_actionCtl is ISupportTokens tokenCtl)
            {
                tokenCtl.Tokens = this.Tokens;
            }
        }

        /// <summary>
        /// The action list is refilled after logon, since the actions available can depend on the
        /// logged-on user.
        /// </summary>
        private void OnProxyLoggedOn(object sender, LoggedOnEventArgs e)
        {
            this.m_actionBrowser.Browser.FillActionsList(this.m_actionUsage);
        }

        private void OnSelectedActionTypeItemChanged(object sender, ActionTypeItem selectedActionTypeItem)
        {
            this.SelectedActionTypeItem = selectedActionTypeItem;
            this.ActionType = this.SelectedActionTypeItem?.ActionType ?? ActionType.None;

            RoutableAction previousAction = null;

            if (this.m_actionCtl != null)
            {
                // The outgoing control's action is read before it is disposed, so
                // RetrievePreviousAction can carry compatible settings into the newly created
                // control.
                previousAction = this.m_actionCtl.RetrieveAction();

                (m_actionCtl as IDisposable)?.Dispose();
                this.m_actionCtl.Modified -= this.OnActionConfigCtlModified;
                this.m_actionCtl = null;
                m_configCtlPresenter.Content = null;
            }

            if (this.Workspace != null && this.SelectedActionTypeItem != null)
            {
                var customAction = m_action as CustomAction;
                var actionService = this.Workspace.Services.Get<Lantedor.Sentinel.Common.Interfaces.Services.IActionService>();

                if (actionService != null)
                {
                    // A new action is built when there is none, when its type differs from the
                    // selection, or when a custom action of another custom type is selected;
                    // otherwise the existing action is kept so its configuration is passed to the
                    // new control.
                    if (this.m_action == null || this.m_action.ActionType != this.ActionType ||
                        (ActionType == ActionType.Custom && customAction != null && m_selectedCustomActionType != Guid.Empty && customAction.CustomActionType != m_selectedCustomActionType))
                    {
                        this.m_action = ActionBuilder.Build(this.ActionType);
                    }

                    customAction = m_action as CustomAction;
                    var isCustomActionSupported = true;
                    var customActionTypeDescriptor = ActionBuilder.GetCustomActionTypeDescriptor(SelectedActionTypeItem.CustomActionType);
                    // Custom actions default to supported; only a registered builder for the
                    // selected custom type can mark them unsupported, in which case no config
                    // control is created.
                    if (customAction is object)
                    {
                        var customActionBuilders = this.Workspace.Components[Components.CustomActionBuilder].Cast<ICustomActionBuilder>();
                        var customActionBuilder = customActionBuilders.FirstOrDefault(x => x.CustomActionType == SelectedActionTypeItem.CustomActionType);
                        var customActionContext = new CustomActionContext(SelectedActionTypeItem.CustomActionType, this.m_actionUsage);
                        if (customActionBuilder != null)
                        {
                            isCustomActionSupported = customActionBuilder.IsSupported(customActionContext);
                        }
                    }

                    // The no-UI message is shown only for placeholder items whose custom type has
                    // no descriptor or is unsupported, and only when the placeholder is of type
                    // Custom.
                    if (SelectedActionTypeItem is UnknownActionTypeItem unknownActionTypeItem 
                        && (customActionTypeDescriptor is null || !isCustomActionSupported))
                    {
                        this.DisplayCustomActionNoUiComponentMessage =
                            unknownActionTypeItem.ActionType == ActionType.Custom;
                    }
                    else
                    {
                        this.DisplayCustomActionNoUiComponentMessage = false;
                    }

                    if (isCustomActionSupported)
                    {
                        this.m_actionCtl = actionService.CreateControl(this.SelectedActionTypeItem, this.m_actionUsage);
                        if (this.m_actionCtl != null)
                        {
                            this.m_actionCtl.Modified += this.OnActionConfigCtlModified;

                            // Parameterized controls receive the action wrapped with the current
                            // automation parameters; other controls receive the bare action.
                            if (this.m_actionCtl is IParameterizedActionConfigCtl parameterizedActionCtl)
                            {
                                var parameterizedAction = new ParameterizedAction(this.m_action, this.m_automationParameters);
                                parameterizedActionCtl.Initialize(
                                    this.Workspace,
                                    parameterizedAction,
                                    this.m_actionUsage,
                                    this.m_persistedHotAction,
                                    this.SourceEntityType,
                                    this.SourceEventType,
                                    this.ConditionalEntityType);
                            }
                            else
                            {
                                this.m_actionCtl.Initialize(
                                    this.Workspace,
                                    this.m_action,
                                    this.m_actionUsage,
                                    this.m_persistedHotAction,
                                    this.SourceEntityType,
                                    this.SourceEventType,
                                    this.ConditionalEntityType);
                            }

                            // Source and previous action are applied after Initialize and before
                            // the control is shown, so it is displayed already populated.
                            this.m_actionCtl.UpdateSource(this.SourceIdentities, this.ConditionalEntityType);
                            this.m_actionCtl.RetrievePreviousAction(previousAction);
                            this.m_configCtlPresenter.Content = this.m_actionCtl;

                            // Tokens are pushed here because OnTokensChanged only runs when the
                            // Tokens property changes, not when a new control is created.
                            if (this.m_actionCtl is ISupportTokens tokenCtl)
                            {
                                tokenCtl.Tokens = this.Tokens;
                            }
                        }
                    }
                }
            }

            // Parameters are cleared only when the user changes the selection; during UpdateAction
            // the flag is set, so the parameters just loaded with the assigned action survive the
            // selection change it triggers.
            if (!this.m_isUpdatingCtl)
            {
                this.m_automationParameters?.Clear();
            }

            this.OnActionModified();
            this.UpdateWarningMessages();
        }

        /// <summary>
        /// Initializes the control.
        /// </summary>
        /// <param name="workspace">The workspace module.</param>
        /// <param name="actionUsage">The action usage.</param>
        /// <param name="persistedHotAction">Indicates whether the control is used to configure an action to be saved as a hot action.</param>
        public void Initialize(IWorkspace workspace, ActionUsage actionUsage, bool persistedHotAction = false)
        {
            // Proxy is taken from the workspace, so workspace must not be null. The proxy
            // subscription comes before the browser initialization.
            this.Workspace = workspace;
            this.Proxy = workspace.Proxy;
            this.m_actionUsage = actionUsage;
            this.m_persistedHotAction = persistedHotAction;

            this.SubscribeProxy();

            this.m_actionBrowser.Initialize(workspace, actionUsage);
            this.SubscribeActions();
        }

        /// <summary>
        /// Retrieves the configured action.
        /// </summary>
        /// <returns>The configured action.</returns>
        public RoutableAction RetrieveAction()
        {
            this.m_action = this.m_actionCtl?.RetrieveAction();
            return this.m_action;
        }

        /// <summary>
        /// Updates the control state to match an action assignment.
        /// </summary>
        /// <param name="action">The action.</param>
        public void UpdateAction(ParameterizedAction action)
        {
            // Setting SelectedActionTypeItem on the browser below raises
            // OnSelectedActionTypeItemChanged synchronously; this flag tells that handler not to
            // clear the automation parameters. The finally block resets it even on early return or
            // exception.
            this.m_isUpdatingCtl = true;

            try
            {
                // The list is refilled when its count differs from the service's action types,
                // which also drops any UnknownActionTypeItem added by an earlier call.
                this.ValidateActionsList();

                this.m_action = action?.Action;
                this.m_automationParameters = action?.AutomationParameters;

                if (this.m_action == null || this.m_action.ActionType == ActionType.None)
                {
                    this.m_actionBrowser.Browser.SelectedActionTypeItem = null;
                    return;
                }

                // Same type (and, for custom actions, same custom type) as the current selection:
                // the existing control, if any, is updated in place instead of being recreated, so
                // no selection change is raised.
                if (this.ActionType == this.m_action.ActionType
                    && !(this.m_action is CustomAction sameTypeCustomAction
                        && sameTypeCustomAction.CustomActionType != this.SelectedActionTypeItem?.CustomActionType))
                {
                    if (this.m_actionCtl is IParameterizedActionConfigCtl parameterizedActionCtl)
                    {
                        parameterizedActionCtl.UpdateAction(action);
                    }
                    else
                    {
                        this.m_actionCtl?.UpdateAction(this.m_action);
                    }
                    return;
                }

                // Several items can share an action type (custom actions); for a CustomAction only
                // the item with the same CustomActionType matches, and the first match is
                // selected.
                var actionItems = this.m_actionBrowser.Browser.ActionItems.Where(x => x.ActionType == this.m_action.ActionType);
                foreach (var actionItem in actionItems)
                {
                    if (this.m_action is CustomAction customAction)
                    {
                        if (customAction.CustomActionType != actionItem.CustomActionType)
                        {
                            continue;
                        }
                        // Recorded so the selection handler rebuilds the action if the current
                        // custom action has a different custom type.
                        m_selectedCustomActionType = customAction.CustomActionType;
                    }
                    this.m_actionBrowser.Browser.SelectedActionTypeItem = actionItem;

                    return;
                }

                // No list item matches. Non-custom actions leave nothing selected; a custom action
                // gets a placeholder item added and selected so it is still shown.
                this.SelectedActionTypeItem = null;
                this.DisplayCustomActionNoUiComponentMessage = false;

                if (!(this.m_action is CustomAction unresolvedCustomAction))
                {
                    return;
                }

                // The placeholder's ActionType is checked rather than assumed, because the message
                // is shown only when it reports Custom.
                var unknownActionTypeItem = new UnknownActionTypeItem(unresolvedCustomAction, this.Proxy);
                if (unknownActionTypeItem.ActionType == ActionType.Custom)
                {
                    this.DisplayCustomActionNoUiComponentMessage = true;
                }

                this.m_actionBrowser.Browser.ActionItems.Add(unknownActionTypeItem);
                this.m_actionBrowser.Browser.SelectedActionTypeItem = unknownActionTypeItem;
            }
            finally
            {
                this.m_isUpdatingCtl = false;
            }
        }

        /// <summary>
        /// Updates the control with the source entity types.
        /// </summary>
        /// <param name="sourceIdentities">The source identities, can be <c>null</c>.</param>
        /// <param name="conditionalEntityType">The conditional entity type.</param>
        /// <remarks>
        /// The <paramref name="sourceIdentities"/> is only relevant for rule-based action assignments.
        /// It is used to propagate the event type to the action control, so that the appropriate UI can be shown.
        /// </remarks>
        public void UpdateSource(IEnumerable<SourceIdentity> sourceIdentities, EntityTypeData conditionalEntityType)
        {
            this.SourceIdentities = sourceIdentities;
            this.ConditionalEntityType = conditionalEntityType;
            this.m_actionCtl?.UpdateSource(sourceIdentities, this.ConditionalEntityType);

            // Nothing changes when there are no source identities or the browser has no
            // threat-level item.
            var eventTypes = SourceIdentities.Select(p => p.EventTypeData);
            if (eventTypes.Any() && this.m_actionBrowser.Browser.SetThreatLevelItem != null)
            {
                // Schedule-end and schedule-stop events cannot use a threat-level action: the item
                // is disabled and a current selection of that type is cleared.
                if (eventTypes.Any(type => type.EventType == EventType.ScheduleEnded) || eventTypes.Any(type => type.EventType == EventType.ScheduleStopped))
                {
                    this.m_actionBrowser.Browser.SetThreatLevelItem.IsActive = false;

                    if (this.ActionType == ActionType.SetThreatLevel)
                    {
                        // The combo selection is not reset here; only the local action, type and
                        // selected item are cleared, and listeners are notified.
                        this.m_action = null;
                        ActionType = ActionType.None;
                        OnActionModified();
                        this.SelectedActionTypeItem = null;
                    }
                }
                else
                {
                    if (this.m_actionBrowser.Browser.SetThreatLevelItem != null)
                    {
                        this.m_actionBrowser.Browser.SetThreatLevelItem.IsActive = true;
                    }
                }
            }
        }

        /// <summary>
        /// Updates the control with the source entity type and the source event type.
        /// </summary>
        /// <param name = "sourceEntityType">The source entity type.</param>
        /// <param name = "sourceEventType">The source event type.</param>
        /// <param name="conditionalEntityType">The conditional entity type.</param>
        public void UpdateSource(EntityTypeData sourceEntityType, EventTypeData sourceEventType, EntityTypeData conditionalEntityType)
        {
            // Wraps the single entity and event type into one SourceIdentity so both overloads
            // follow the same path.
            this.UpdateSource(
                new[]
                {
                    new SourceIdentity(sourceEventType, new[] { sourceEntityType })
                },
                conditionalEntityType);
        }

        /// <summary>
        /// Updates the source identities, keeping the current conditional entity type.
        /// </summary>
        public void UpdateSource(IEnumerable<SourceIdentity> sourceIdentities)
        {
            this.UpdateSource(sourceIdentities, this.ConditionalEntityType);
        }

        /// <summary>
        /// Updates the source entity and event types, keeping the current conditional entity type.
        /// </summary>
        public void UpdateSource(EntityTypeData sourceEntityType, EventTypeData sourceEventType)
        {
            this.UpdateSource(sourceEntityType, sourceEventType, this.ConditionalEntityType);
        }

        private void ValidateActionsList()
        {
            if (Workspace != null)
            {
                var actionService = Workspace.Services.Get<Sentinel.Common.Interfaces.Services.IActionService>();
                // Compares counts only: a list of the same size with different items is not
                // refilled.
                if (this.m_actionBrowser.Browser.ActionItems.Count != actionService.GetActionTypes(m_actionUsage).Count())
                {
                    this.m_actionBrowser.Browser.FillActionsList(this.m_actionUsage);
                }
            }
        }

        private void SubscribeProxy()
        {
            if (Proxy != null)
            {
                ((ITodoRemoveFromProxy)this.Proxy).LoggedOn += OnProxyLoggedOn;
            }
        }

        private void UnsubscribeProxy()
        {
            if (Proxy != null)
            {
                ((ITodoRemoveFromProxy)this.Proxy).LoggedOn -= OnProxyLoggedOn;
            }
        }

        private void UpdateWarningMessages()
        {
            // Warnings are left unchanged when there is no action or no selected item.
            if (this.m_action == null)
            {
                return;
            }

            if (SelectedActionTypeItem == null)
            {
                return;
            }

            var entityIds = new List<Guid>();
            foreach (var recipient in this.m_action.AllRecipients)
            {
                // The placeholder that stands for the source entity is skipped because it is not a
                // real entity to check privileges on.
                if (recipient != Guids.UseSourceEntityRecipient
                    && !Proxy.SecurityManager.AreAccessLevelsOnLoggedOnUserSufficient( recipient, this.m_action.ActionType))
                {
                    entityIds.Add(recipient);
                }
            }

            if (entityIds.Count > 0)
            {
                var message = new StringBuilder();
                foreach (Guid entityId in entityIds)
                {
                    var entity = Proxy.EntityManager.GetEntity<IBOEntity>(entityId);
                    if (entity != null)
                    {
                        // Builds a comma-separated list of names, e.g. "Door A, Door B".
                        // Recipients that cannot be loaded are left out, and if none load, the
                        // generic message is used instead.
                        if (message.Length > 0)
                        {
                            message.Append(", ");
                        }
                        message.Append(entity.Name);
                    }
                }
                if (message.Length == 0)
                {
                    MissingPrivilegesError = Lantedor.Sentinel.Resources.TLanguage.GetString(18404);
                }
                else
                {
                    MissingPrivilegesError = string.Format(Lantedor.Sentinel.Resources.TLanguage.GetString(8484), message);
                }
            }
            else
            {
                this.MissingPrivilegesError = string.Empty;
            }

            this.m_warningMessages.Clear();
            // The intrusion warning needs only to know whether at least one intrusion zone unit
            // exists, so the query asks for one result.
            if ((this.m_actionUsage == ActionUsage.Rule || this.m_actionUsage == ActionUsage.GlobalRule) // the message only appears for rules and global rules
                && this.SelectedActionTypeItem.ActionType == ActionType.SetLockStateOfAccessPoint)
            {
                var query = new Sentinel.Common.DataSet.EntityQuery.AccessControlUnitPageQuery
                {
                    MaxResultsCount = 1,
                    ExtensionType = (int)AccessControlUnitExtensionType.IntrusionZone,
                };

                var result = Proxy.EntityManager.ExecuteEntityQuery(query);
                if (result.ResultCount > 0)
                {
                    this.m_warningMessages.Add(Sentinel.Resources.TLanguage.GetString(9228));
                }
            }
        }
    }

    /// <summary>
    /// Only placeholder items that show the error image are painted red; all others are white.
    /// </summary>
    [ValueConversion(typeof(ActionTypeItem), typeof(Brush))]
    internal sealed class IsUnknownToBrushConverter : IValueConverter
    {
        /// <summary>
        /// The image source is compared by reference with the provider's result, so this relies on
        /// the provider returning the same instance.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is UnknownActionTypeItem unknownValue
                && unknownValue.Icon == Lantedor.Sentinel.Resources.ImageProvider.GetImageSource(Sentinel.Common.Enumerations.Images.SmallImage.Error))
            {
                return Brushes.Red;
            }
            else
            {
                return Brushes.White;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way converter.
            throw new NotSupportedException();
        }
    }
}
