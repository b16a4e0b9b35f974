#pragma warning disable 1591

namespace Lantedor.Platform.Windows.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using Lantedor.Synergis.Common;
    using Lantedor.Synergis.Common.Config;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.Actions;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
    using Lantedor.Synergis.Routables.Actions;
    using Lantedor.Windows.Controls;

    /// <summary>
    /// Base class that inherits from UserControl and implements IActionConfigCtl.
    /// The class also offer standard functionality for action configuration control such as Dependency properties and events.
    /// </summary>
    public class ActionConfigCtlBase : UserControl, IParameterizedActionConfigCtl, IActionConfigCtl, ISupportTokens, IDisposable
    {
        #region Fields

        /// <summary>
        /// CanUseSource dependency property.
        /// </summary>
        public static readonly DependencyProperty CanUseSourceProperty =
                DependencyProperty.Register("CanUseSource", typeof (bool), typeof (ActionConfigCtlBase),
                                            new PropertyMetadata(false));

        /// <summary>
        /// SupportUseSource dependency property.
        /// </summary>
        public static readonly DependencyProperty SupportUseSourceProperty =
                DependencyProperty.Register("SupportUseSource", typeof (bool), typeof (ActionConfigCtlBase),
                                            new PropertyMetadata(false));

        /// <summary>
        /// Tokens dependency property.
        /// </summary>
        public static readonly DependencyProperty TokensProperty =
                DependencyProperty.Register("Tokens", typeof (IEnumerable<ITokenItem>), typeof (ActionConfigCtlBase),
                                            new PropertyMetadata(null));

        /// <summary>
        /// UseSource dependency property.
        /// </summary>
        public static readonly DependencyProperty UseSourceProperty =
                DependencyProperty.Register("UseSource", typeof (bool), typeof (ActionConfigCtlBase),
                                            new PropertyMetadata(true, OnPropertyUseSourceChanged,
                                                                 OnPropertyUseSourceCoerceValue));

        /// <summary>
        /// UseProximity dependency property.
        /// </summary>
        public static readonly DependencyProperty UseProximityProperty =
                DependencyProperty.Register("UseProximity", typeof(bool), typeof(ActionConfigCtlBase),
                                            new PropertyMetadata(true, OnPropertyUseProximityChanged,
                                                                 OnPropertyUseProximityCoerceValue));

        private readonly bool m_supportUseSource;
        private readonly List<SourceIdentity> m_sourceIdentities = new List<SourceIdentity>();

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionConfigCtlBase"/> class.
        /// </summary>
        public ActionConfigCtlBase()
                : this(false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionConfigCtlBase"/> class.
        /// </summary>
        /// <param name="supportUseSource">Indicates whether we support the UseSource. ActionUsage.BeautificationInterface is always supported.</param>
        public ActionConfigCtlBase(bool supportUseSource)
        {
            // This value is kept from construction on, and each Initialize combines it with the
            // usage to decide SupportUseSource.
            m_supportUseSource = supportUseSource;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the action related to this control.
        /// </summary>
        public RoutableAction Action { get; set; }

        /// <summary>
        /// Gets the automation parameters
        /// </summary>
        public AutomationParameters AutomationParameters { get; private set; }

        /// <summary>
        /// Gets whether the user is allowed to check the "UseSource" checkbox.
        /// </summary>
        public bool CanUseSource
        {
            get { return (bool)GetValue(CanUseSourceProperty); }
            protected set { SetValue(CanUseSourceProperty, value); }
        }

        /// <summary>
        /// Returns true if disposed; otherwise, false.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Get or sets the conditional entity type.
        /// </summary>
        protected EntityTypeData ConditionalEntityType { get; set; }

        /// <summary>
        /// Gets/Sets whether the state of the control is valid or not.
        /// </summary>
        public virtual bool IsStateValid { get; set; }

        /// <summary>
        /// Gets/Sets whether or not we support "User Soruce" check box.
        /// </summary>
        public bool SupportUseSource
        {
            get { return (bool)GetValue(SupportUseSourceProperty); }
            protected set { SetValue(SupportUseSourceProperty, value); }
        }

        /// <summary>
        /// Gets/Sets the token items.
        /// </summary>
        public IEnumerable<ITokenItem> Tokens
        {
            get { return (IEnumerable<ITokenItem>)GetValue(TokensProperty); }
            set { SetValue(TokensProperty, value); }
        }

        /// <summary>
        /// Gets/sets whether the source should be used.
        /// </summary>
        public bool UseSource
        {
            get { return (bool)GetValue(UseSourceProperty); }
            set { SetValue(UseSourceProperty, value); }
        }

        /// <summary>
        /// Gets/sets whether the proximity should be used.
        /// </summary>
        public bool UseProximity
        {
            get { return (bool) GetValue(UseProximityProperty); }
            set { SetValue(UseProximityProperty, value); }
        }

        /// <summary>
        /// Gets the first event source.
        /// </summary>
        protected EntityTypeData SourceEntityType => SourceIdentities?.FirstOrDefault()?.EntityTypeDatas?.FirstOrDefault() ??
                                                     new EntityTypeData(EntityType.All, null);

        /// <summary>
        /// Gets the first event source's event type.
        /// </summary>
        protected EventTypeData SourceEventType => SourceIdentities?.FirstOrDefault()?.EventTypeData;

        /// <summary>
        /// Gets/Sets the source identities.
        /// </summary>
		protected IEnumerable<SourceIdentity> SourceIdentities
        {
            // The getter returns the live list, never null. An empty list means no source was
            // given.
            get { return m_sourceIdentities; }
            set
            {
                // The incoming sequence is copied into the owned list, so later changes to the
                // caller's collection do not reach this control. A null argument makes AddRange
                // throw after Clear has already run, which leaves the list empty.
                m_sourceIdentities.Clear();
                m_sourceIdentities.AddRange(value);
            }
        }

        /// <summary>
        /// Gets determining whether the action supports wildcard substitution.
        /// </summary>
        protected bool SupportsWildcard
        {
            // Wildcard substitution needs all three conditions: an action is set, the action
            // allows wildcards, and Usage shares at least one bit with ActionUsage.AllActions. A
            // Usage of 0 always gives false.
            get { return Action != null && Action.IsWildcardSupported && (Usage & ActionUsage.AllActions) != 0; }
        }

        /// <summary>
        /// Executions need modification when executed as hot action (i.e.: when user clicks on the 'execute' button).
        /// Execution needs modification for backward/forward compatibility.
        /// </summary>
        /// <remarks>From Bionic SR2</remarks>
        protected ActionUsage Usage { get; set; }
        /// <summary>
        /// Return true if ActionUsage == HotAction and if IsPersisted operation parameter is false.
        /// Executions need modification for backward compatibility.
        /// </summary>
        /// <remarks>From Bionic SR2</remarks>
        protected bool ImmediateActionExecution
        {
            // Only a hot action that was not persisted counts as immediate. A persisted hot action
            // takes the same path as other usages.
            get { return Usage == ActionUsage.HotAction && !PersistedHotAction; }
        }

        /// <summary>
        /// Indicates whether is was a persisted hot action or not.
        /// Use for backward compatibility with SR4 and earlier.
        /// </summary>
        /// <remarks>From Omega</remarks>
        protected bool PersistedHotAction { get; private set; }

        /// <summary>
        /// Gets the Datastore proxy.
        /// </summary>
        protected IDatastoreProxy Proxy { get; private set; }

        /// <summary>
        /// Gets the workspace.
        /// </summary>
        protected IWorkspace Workspace { get; private set; }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when the content has been modified.
        /// </summary>
        public event EventHandler Modified;

        #endregion

        #region Methods

        /// <summary>
        /// Releases all resources used by the <see cref="ActionConfigCtlBase"/>.
        /// </summary>
        public virtual void Dispose()
        {
            // References to the action and workspace are dropped, and IsDisposed is set last. The
            // cached Proxy and the Modified subscribers are not touched here.
            Action = null;
            Workspace = null;
            IsDisposed = true;
        }

        #region Initialization

        #region IActionConfigCtl implementation

        /// <summary>
        /// Initializes the action control.
        /// </summary>
        /// <param name="workspace">The Workspace.</param>
        /// <param name="action">The type of action.</param>
        /// <param name="actionUsage">The action usage.</param>
        /// <param name="persistedHotAction">Indicates whether is was a persisted hot action or not.
        /// Use for backward compatibility with SR4 and earlier. (See Macro's EventAction control)</param>
        /// <param name="sourceIdentities">Source identities of the action, if specified.</param>
        /// <param name="conditionalEntityType">The conditional entity type</param>
        public void Initialize(IWorkspace workspace, RoutableAction action, ActionUsage actionUsage, bool persistedHotAction, IEnumerable<SourceIdentity> sourceIdentities, EntityTypeData conditionalEntityType)
        {
            // Source, conditional type and persisted flag are stored before the generic Initialize
            // runs. This way an override of that virtual method already sees them.
            SourceIdentities = sourceIdentities;
            ConditionalEntityType = conditionalEntityType;
            PersistedHotAction = persistedHotAction;
            Initialize(workspace, action, actionUsage);
        }

        /// <summary>
        /// Initializes the action control.
        /// </summary>
        /// <param name="workspace">The Workspace.</param>
        /// <param name="action">The parameterized action.</param>
        /// <param name="actionUsage">The action usage.</param>
        /// <param name="persistedHotAction">Indicates whether is was a persisted hot action or not.
        /// Use for backward compatibility with SR4 and earlier. (See Macro's EventAction control)</param>
        /// <param name="sourceEntityType">Source entity type of the action, if specified.</param>
        /// <param name="sourceEventType">Source event type of the action, if specified.</param>
        /// <param name="conditionalEntityType">The conditional entity type</param>
        public void Initialize(IWorkspace workspace, RoutableAction action, ActionUsage actionUsage,
            bool persistedHotAction, EntityTypeData sourceEntityType, EventTypeData sourceEventType,
            EntityTypeData conditionalEntityType)
        {
            // The single entity/event pair is wrapped into one SourceIdentity, so both overload
            // families end in the same list-based code.
            Initialize(workspace, action, actionUsage, persistedHotAction,
                       new[] { new SourceIdentity(sourceEventType, sourceEntityType) },
                       conditionalEntityType);
        }

        #endregion

        #region IParameterizedActionConfigCtl implementation

        /// <summary>
        /// Initializes the action control.
        /// </summary>
        /// <param name="workspace">The Workspace.</param>
        /// <param name="action">The type of action.</param>
        /// <param name="actionUsage">The action usage.</param>
        /// <param name="persistedHotAction">Indicates whether is was a persisted hot action or not.
        /// Use for backward compatibility with SR4 and earlier. (See Macro's EventAction control)</param>
        /// <param name="sourceIdentities">Source identities of the action, if specified.</param>
        /// <param name="conditionalEntityType">The conditional entity type</param>
        public void Initialize(IWorkspace workspace, ParameterizedAction action, ActionUsage actionUsage, bool persistedHotAction, IEnumerable<SourceIdentity> sourceIdentities, EntityTypeData conditionalEntityType)
        {
            SourceIdentities = sourceIdentities;
            ConditionalEntityType = conditionalEntityType;
            PersistedHotAction = persistedHotAction;
            // AutomationParameters is only assigned on the parameterized path. The RoutableAction
            // overloads leave whatever value was there before.
            AutomationParameters = action.AutomationParameters;

            Initialize(workspace, action.Action, actionUsage);
        }

        /// <summary>
        /// Initializes the action control.
        /// </summary>
        /// <param name="workspace">The Workspace.</param>
        /// <param name="action">The parameterized action.</param>
        /// <param name="actionUsage">The action usage.</param>
        /// <param name="persistedHotAction">Indicates whether is was a persisted hot action or not.
        /// Use for backward compatibility with SR4 and earlier. (See Macro's EventAction control)</param>
        /// <param name="sourceEntityType">Source entity type of the action, if specified.</param>
        /// <param name="sourceEventType">Source event type of the action, if specified.</param>
        /// <param name="conditionalEntityType">The conditional entity type</param>
        public void Initialize(IWorkspace workspace, ParameterizedAction action, ActionUsage actionUsage,
            bool persistedHotAction, EntityTypeData sourceEntityType, EventTypeData sourceEventType,
            EntityTypeData conditionalEntityType)
        {
            // Same wrapping as the non-parameterized overload: one identity built from the event
            // type and entity type.
            Initialize(workspace, action, actionUsage, persistedHotAction,
                       new[] { new SourceIdentity(sourceEventType, sourceEntityType) },
                       conditionalEntityType);
        }

        #endregion

        #region Generic initialization

        /// <summary>
        /// Base implementation of Initialize.
        /// The code in this method is initialization code that should be executed by derived class. Do not forget to call base.Initialize().
        /// </summary>
        /// <param name="workspace">Application workspace.</param>
        /// <param name="action">Action to initialize the control with.</param>
        /// <param name="actionUsage">The action's usage.</param>
        public virtual void Initialize(IWorkspace workspace, RoutableAction action, ActionUsage actionUsage)
        {
            // The arguments are checked before any field is written, so a failed call leaves the
            // previous state untouched.
            Guard.ArgumentNotNull(workspace, "workspace");
            Guard.ArgumentNotNull(action, "action");

            Action = action;
            Usage = actionUsage;
            Workspace = workspace;
            // The proxy is taken once from the workspace at initialization. Later lookups such as
            // IsRecipientEmailValid use this cached reference.
            Proxy = workspace.Proxy;
            // CanUseSource is set before SupportUseSource. Both feed the UseSource coercion, which
            // reads them at the moment UseSource is set or coerced.
            CanUseSource = true;

            //Backward compatbility.
            SupportUseSource = m_supportUseSource || actionUsage == ActionUsage.BeautificationInterface;
        }

        /// <summary>
        /// Returns the action based on the user's configuration.
        /// </summary>
        /// <returns>A RoutableAction object corresponding to the user's configuration.</returns>
        public virtual RoutableAction RetrieveAction()
        {
            // The base returns the stored action unchanged. Derived controls override this to
            // build the action from their own UI state.
            return Action;
        }

        #endregion

        #endregion

        #region Data processing

        /// <summary>
        /// Updates the content the action control is managing.
        /// </summary>
        /// <param name="action">The type of action that must be display.</param>
        public void UpdateAction(RoutableAction action)
        {
            // The current AutomationParameters are carried over, so updating with a plain
            // RoutableAction keeps the parameters from the last parameterized call.
            UpdateAction(new ParameterizedAction(action, AutomationParameters));
        }

        /// <summary>
        /// Updates the content the action control is managing.
        /// </summary>
        /// <param name="action">The type of action that must be display.</param>
        public virtual void UpdateAction(ParameterizedAction action)
        {
            // Both a null wrapper and a wrapper whose Action is null are rejected here. Nothing
            // has been changed yet when this throws.
            Guard.ArgumentNotNull(action?.Action, "action");
            Action = action.Action;
            AutomationParameters = action.AutomationParameters;

            // Modified is raised only when wildcard substitution applies. For other actions the
            // update happens without notifying listeners.
            if (SupportsWildcard)
                OnModified();
        }

        /// <summary>
        /// Updates the source(s) the action control is working with.
        /// </summary>
        /// <param name="sourceIdentities">The source identities.</param>
        /// <param name="conditionalEntityType">The entity type for conditional</param>
        public virtual void UpdateSource(IEnumerable<SourceIdentity> sourceIdentities, EntityTypeData conditionalEntityType)
        {
            // This replaces all previous sources rather than merging with them. No Modified event
            // is raised here.
            SourceIdentities = sourceIdentities;
            ConditionalEntityType = conditionalEntityType;
        }

        /// <summary>
        /// Updates the source the action control is working with.
        /// </summary>
        /// <param name="sourceEntityType">The entity type for the source</param>
        /// <param name="sourceEventType">The event type for the source</param>
        /// <param name="conditionalEntityType">The entity type for conditional</param>
        public virtual void UpdateSource(EntityTypeData sourceEntityType, EventTypeData sourceEventType, EntityTypeData conditionalEntityType)
        {
            // A single source is turned into a one-element identity list, so overrides of the list
            // overload also see single-source updates.
            UpdateSource(
                new[] { new SourceIdentity(sourceEventType, sourceEntityType) },
                conditionalEntityType);
        }

        /// <summary>
        /// Should be called when a previous action was found. This is important in cases where we delegate
        /// the Schedule control to this control.
        /// See Macro project's EventActionCtl.
        /// </summary>
        /// <param name="previousAction">The previous action that was found for the specified entity type.</param>
        public virtual void RetrievePreviousAction(RoutableAction previousAction)
        {
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Determines whether a specified entity is allowed as a recipient.
        /// An entity can not be used as a recipient if it has no email address.
        /// </summary>
        /// <param name="guid">The guid of the entity.</param>
        /// <returns> True if valid.</returns>
        protected bool IsRecipientEmailValid(Guid guid)
        {
            // Without a proxy the entity cannot be looked up, so the recipient is accepted rather
            // than rejected.
            if (Proxy == null)
                return true;

            var validRecipient = true;

            var entity = Proxy.EntityManager.GetEntity<IBOEntity>(guid);
            // An entity that cannot be found is also accepted. Only a known entity that lacks an
            // email address is refused.
            if (entity == null)
                return true;

            // Only users, cardholders, user groups and cardholder groups are checked. Every other
            // entity type is accepted as it is.
            switch (entity.Type)
            {
                case EntityType.User:
                    // The entity is fetched a second time through its specific interface to read
                    // EmailAddress. If that lookup returns null, the recipient stays valid.
                    var user = Proxy.EntityManager.GetEntity<IBOUser>(guid);
                    // A null address and an empty address are both treated as missing, but an
                    // address made only of spaces passes.
                    if (user != null && string.IsNullOrEmpty(user.EmailAddress))
                        validRecipient = false;

                    break;

                case EntityType.Cardholder:
                    var cardholder = Proxy.EntityManager.GetEntity<IBOCardholder>(guid);
                    if (cardholder != null && string.IsNullOrEmpty(cardholder.EmailAddress))
                        validRecipient = false;

                    break;

                case EntityType.UserGroup:
                    var userGroup = Proxy.EntityManager.GetEntity<IBOUserGroup>(guid);
                    if (userGroup != null && string.IsNullOrEmpty(userGroup.EmailAddress))
                        validRecipient = false;

                    break;

                case EntityType.CardholderGroup:
                    var cardholderGroup = Proxy.EntityManager.GetEntity<IBOCardholderGroup>(guid);
                    if (cardholderGroup != null && string.IsNullOrEmpty(cardholderGroup.EmailAddress))
                        validRecipient = false;

                    break;
            }

            return validRecipient;
        }

        private bool OnUseSourceCoerceValue(bool proposedValue)
        {
            // UseSource can only end up true when both CanUseSource and SupportUseSource are true.
            // In every other case the proposed value is replaced with false, whatever the caller
            // asked for.
            if (!CanUseSource || !SupportUseSource)
                return false;

            return proposedValue;
        }

        /// <summary>
        /// Called when the value of the UseSource property changes.
        /// </summary>
        /// <param name="d">Dependency object?</param>
        /// <param name="e">Event args.</param>
        private static void OnPropertyUseSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ActionConfigCtlBase)?.OnUseSourceChanged();
        }

        /// <summary>
        /// Called when the value of the coerce of the UseSource property needs to be called.
        /// </summary>
        /// <param name="d">DependencyObject.</param>
        /// <param name="value">Coerce value.</param>
        /// <returns>The final value of the UseSource property.</returns>
        private static object OnPropertyUseSourceCoerceValue(DependencyObject d, object value)
        {
            // Values that are not bool, or objects that are not this control, are passed through
            // without coercion.
            var action = d as ActionConfigCtlBase;
            if (action != null && value is bool)
            {
                var isChecked = (bool)value;
                return action.OnUseSourceCoerceValue(isChecked);
            }

            return value;
        }

        /// <summary>
        /// Called when the value of the UseSource property changes.
        /// </summary>
        protected virtual void OnUseSourceChanged()
        {
            // Any change to UseSource notifies listeners through Modified, unless an override
            // replaces this behaviour.
            OnModified();
        }

        /// <summary>
        /// Called when the value of the UseProximity property changes.
        /// </summary>
        /// <param name="d">Dependency object?</param>
        /// <param name="e">Event args.</param>
        private static void OnPropertyUseProximityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctl = d as ActionConfigCtlBase;
            ctl?.OnUseProximityChanged();
            ctl?.OnModified();
        }

        /// <summary>
        /// Called when the value of the coerce of the UseProximity property needs to be called.
        /// </summary>
        /// <param name="d">DependencyObject.</param>
        /// <param name="value">Coerce value.</param>
        /// <returns>The final value of the UseProximity property.</returns>
        private static object OnPropertyUseProximityCoerceValue(DependencyObject d, object value)
        {
            var action = d as ActionConfigCtlBase;
            if (action != null && value is bool)
            {
                var isChecked = (bool)value;
                return action.OnUseSourceCoerceValue(isChecked);
            }

            return value;
        }

        /// <summary>
        /// Extension point for changes of the UseProximity property.
        /// </summary>
        protected virtual void OnUseProximityChanged()
        {
        }

        /// <summary>
        /// Raises on modified events when the state of the configuration control has changed.
        /// </summary>
        protected void OnModified()
        {
            // Checking for null means no exception is thrown when nobody has subscribed. The
            // sender is always this control and the args are always empty.
            if (Modified != null)
                Modified(this, EventArgs.Empty);
        }

        #endregion

        #endregion
    }
}
