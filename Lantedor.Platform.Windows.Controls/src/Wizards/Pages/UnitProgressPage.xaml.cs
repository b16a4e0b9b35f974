/*
 * Drives the wizard step that asks a role to enroll a unit and shows the progress as a list of
 * status lines. Each time the page is shown, BeforeShowing gets the role, area and AddUnitInfo
 * from the supplied delegate and subscribes to the proxy's RoutableReceived event. If the role is
 * found and running, it sends one EnrollUnitAction, tagged with a fresh request id, inside an
 * event transaction. Incoming AddUnitProgressAction routables that match the unit type and either
 * that request id or the endpoint are sent by state to handlers that add or rewrite StatusItem
 * lines through InsertItem or AppendItem. Those two share m_lastEnrollmentState to decide whether
 * to overwrite the last line or start a new one. Next is enabled on Created, on Failed, on a
 * missing or stopped role, or by a five-second timer; AfterHiding clears the list and
 * unsubscribes.
 */
namespace Lantedor.Platform.Windows.Controls.Wizards.Pages
{
    using Lantedor.Sentinel.Resources;
    using Lantedor.Synergis.Common;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
    using Lantedor.Synergis.Routables.Actions;
    using Lantedor.Synergis.Routables.Actions.Unit;
    using Lantedor.Synergis.Routables.Events;
    using Lantedor.Windows.Controls.Wizards;
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Threading;

    #region public class UnitProgressPage

    /// <summary>
    /// Interaction logic for UnitProgressPage.
    /// </summary>
    public partial class UnitProgressPage : WizardPageBase
    {
        #region Fields
        #region Private Fields
        /// <summary>
        /// State of the latest status line that carried a state. It is reset to null on each
        /// showing, and InsertItem compares against it to choose between overwriting and appending.
        /// DisplayHelp checks it for Failed.
        /// </summary>
        private ManualUnitEnrollmentState? m_lastEnrollmentState;
        /// <summary>
        /// Called once per showing to supply the role guid, area and the unit description being
        /// enrolled.
        /// </summary>
        private readonly UnitProgressDelegate m_unitProgressDelegate;
        /// <summary>
        /// Maps a unit type and a device-specific error code to extra failure text; the Failed
        /// handler treats a null or empty result as no text.
        /// </summary>
        private readonly UnitEnrollmentErrorEventHandler m_unitEnrollmentErrorDelegate;
        /// <summary>
        /// Non-null only while progress is awaited. The Created and Failed handlers null it, after
        /// which OnProxyRoutableReceived ignores every routable.
        /// </summary>
        private AddUnitInfo m_addUnitInfo;
        /// <summary>
        /// Kept apart from m_addUnitInfo so DisplayHelp can still read the unit type after
        /// m_addUnitInfo has been cleared.
        /// </summary>
        private byte m_unitType;
        private DispatcherTimer m_finishDelayTimer;
        /// <summary>
        /// Only this page writes to the list; the UI sees it through the read-only Status wrapper.
        /// </summary>
        private readonly ObservableCollection<StatusItem> m_status = new ObservableCollection<StatusItem>();
        /// <summary>
        /// Request id of the last EnrollUnitAction sent; progress replies are matched against it.
        /// </summary>
        private Guid m_creationRequestId = Guid.Empty;
        #endregion
        #endregion

        #region Delegates
        public delegate void UnitProgressDelegate(out Guid guidApp, out Guid partition, out Guid area, out AddUnitInfo addUnitInfo);
        public delegate string UnitEnrollmentErrorEventHandler(byte unitType, int errorCode);
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the UnitProgressPage class.
        /// </summary>
        public UnitProgressPage(WizardStateMachine wizardStateMachine, GetPageDelegate backPage, GetPageDelegate nextPage, UnitProgressDelegate unitProgressDelegate, UnitEnrollmentErrorEventHandler unitEnrollmentErrorDelegate)
            : base(wizardStateMachine, backPage, nextPage)
        {
            // Status is get-only and raises no change notice, so it is assigned before
            // InitializeComponent to be non-null when the XAML loads.
            Status = new ReadOnlyObservableCollection<StatusItem>(m_status);
            InitializeComponent();
            m_unitProgressDelegate = unitProgressDelegate;
            m_unitEnrollmentErrorDelegate = unitEnrollmentErrorDelegate;
        }
        #endregion

        #region Overrides of WizardPageBase

        /// <summary>
        /// Override this method to perform page specific initialization.
        /// </summary>
        public override void BeforeShowing()
        {
            StateMachine.WizardDialog.StepTitle = StepTitle;
            StateMachine.WizardDialog.StepSubtitle = String.Empty;
            // Runs on every showing, so each time the page is shown a new creation request is
            // sent.
            InitializeProxyEvent();
        }

        /// <summary>
        /// Clears the status lines and detaches the proxy handler. Any exception is swallowed so
        /// that base.AfterHiding still runs.
        /// </summary>
        public override void AfterHiding()
        {
            try
            {
                m_status.Clear();
                UnsubscribeProxyEvent();
            }
            catch { }

            base.AfterHiding();
        }

        public override string StepTitle => TLanguage.GetString(1769);

        /// <summary>
        /// Always false; this page enables Next itself through WizardDialog.IsNextEnabled on
        /// success, on failure or when the timer fires.
        /// </summary>
        public override bool IsStateValid => false;

        #endregion
        #region public ReadOnlyObservableCollection<StatusItem> Status

        public ReadOnlyObservableCollection<StatusItem> Status { get; }

        #endregion
        #region public class StatusItem : DependencyObject

        /// <summary>
        /// A DependencyObject, so changes to Message and Status on an existing item reach WPF
        /// bindings; InsertItem relies on this to rewrite lines in place.
        /// </summary>
        public sealed class StatusItem : DependencyObject
        {
            #region public string Message

            public static readonly DependencyProperty MessageProperty =
                DependencyProperty.Register("Message", typeof(string), typeof(StatusItem));
            public string Message
            {
                get => (string)GetValue(MessageProperty);
                set => SetValue(MessageProperty, value);
            }

            #endregion
            #region enum MessageStatus : int

            /// <summary>
            /// Pending marks a step still in progress. When a later line is added, InsertItem
            /// promotes the previous line to Success unless it is Info or Warning.
            /// </summary>
            public enum MessageStatus
            {
                Success,
                Error,
                Info,
                Pending,
                Warning
            }

            #endregion
            #region public MessageStatus Status

            public static readonly DependencyProperty StatusProperty =
                DependencyProperty.Register("Status", typeof(MessageStatus), typeof(StatusItem));
            public MessageStatus Status
            {
                get => (MessageStatus)GetValue(StatusProperty);
                set => SetValue(StatusProperty, value);
            }

            #endregion
            #region Constructor

            public StatusItem(string message, MessageStatus status)
            {
                Message = message;
                Status = status;
            }
            #endregion
        }

        #endregion

        #region Private Methods
        private void SubscribeProxyEvent()
        {
            Proxy.RoutableReceived += OnProxyRoutableReceived;
        }

        /// <summary>
        /// Removing a handler that is not attached does nothing, so this can run from the Created
        /// or Failed handler and again from AfterHiding.
        /// </summary>
        private void UnsubscribeProxyEvent()
        {
            Proxy.RoutableReceived -= OnProxyRoutableReceived;
        }

        private void InitializeProxyEvent()
        {
            // Cleared so that the first progress line of this showing takes the no-previous-state
            // path in InsertItem.
            m_lastEnrollmentState = null;

            m_unitProgressDelegate(out var applicationGuid, out var partition, out var area, out m_addUnitInfo);
            Proxy.EntityManager.UpdateDS();
            // With a null AddUnitInfo, m_unitType keeps its old value and every progress routable
            // will be ignored.
            if (m_addUnitInfo != null)
                m_unitType = m_addUnitInfo.UnitType;

            // Subscribing before the creation action is sent lets replies that arrive right after
            // sending be seen.
            SubscribeProxyEvent();

            IBORole roleEntity = Proxy.EntityManager.GetEntity<IBORole>(applicationGuid);

            if (roleEntity != null && roleEntity.Running)
            {
                // The partition must be the root partition, not just the first one in the partitions collection
                var partitionGuid = roleEntity.GetPartitions().Contains(Guids.RootPartition) ? Guids.RootPartition : roleEntity.GetPartitions().FirstOrDefault();
                // Falls back to the first partition, or Guid.Empty when the role has none.
                OnRoleInitializing(applicationGuid, roleEntity, partitionGuid, area);
            }
            else
            {
                // Role is not found in entity manager or it is not running.
                string serverName = roleEntity != null ? roleEntity.Name : TLanguage.GetString(4);

                // The unknown-server text from resource 4 is used when the role is missing; a role
                // that exists but is stopped uses its name.
                string message = string.Format(TLanguage.GetString(2003), serverName);
                message = string.Format("{0}: {1}", TLanguage.GetString(1307), message);
                // Stored with the Failed state so that DisplayHelp can offer failure help for this
                // case too.
                InsertItem(ManualUnitEnrollmentState.Failed, message, StatusItem.MessageStatus.Error);

                // Unit connection failed, allow user to access next page.
                StateMachine.WizardDialog.IsNextEnabled = true;
            }
        }

        /// <summary>
        /// Called when an unit should be created.
        /// </summary>
        /// <param name="roleGuid">The role guid</param>
        /// <param name="role">The role</param>
        /// <param name="partition">The partition</param>
        /// <param name="area">The area</param>
        protected virtual void OnRoleInitializing(Guid roleGuid, IBORole role, Guid partition, Guid area)
        {
            // The action goes to the role's master application, while the role itself is the
            // recipient.
            Guid masterGuid = role.Owners.MasterApplication;

            // The transaction wraps the single AddRoutable call and is closed before the pending
            // line is added.
            int transactionId = Proxy.EventManager.BeginEventTransaction();

            //Add unit action
            ThrowAddUnitAction(masterGuid, roleGuid, transactionId, partition, area, m_addUnitInfo);

            Proxy.EventManager.EndEventTransaction(transactionId);
            // This line has no enrollment state, so the first progress routable reaches the else
            // branch of InsertItem and turns this line to Success.
            m_status.Add(new StatusItem($"{TLanguage.GetString(372)}: {role.Name}", StatusItem.MessageStatus.Pending));

            // Fires five seconds after start, at Background priority on this page's dispatcher;
            // OnTimerFinished then enables Next whether or not progress has arrived.
            m_finishDelayTimer = new DispatcherTimer(new TimeSpan(hours: 0, minutes: 0, seconds: 5), priority: DispatcherPriority.Background, OnTimerFinished, Dispatcher);
            m_finishDelayTimer.Start();
        }

        private void ThrowAddUnitAction(Guid applicationGuid, Guid roleGuid, int transactionId, Guid partition, Guid area, AddUnitInfo unitInfo)
        {
            var addUnitAction = (EnrollUnitAction)ActionBuilder.Build(ActionType.UnitCreation);
            addUnitAction.SourceApplication = Proxy.ApplicationGuid;
            addUnitAction.Recipient = roleGuid;
            addUnitAction.Timestamp = DateTime.UtcNow;
            addUnitAction.DestinationApplications.Add(applicationGuid);
            addUnitAction.Partitions = new PartitionSet(new[] { partition });
            addUnitAction.Area = area;
            addUnitAction.ExternalSystem = roleGuid;
            // A new id each time; it is copied to m_creationRequestId so replies can be matched
            // even without an endpoint description.
            addUnitAction.RequestId = Guid.NewGuid();
            addUnitAction.UnitInfo = unitInfo;
            m_creationRequestId = addUnitAction.RequestId;

            // Adds the operator-message source event and schedule before the action is queued.
            InitializeManualAction(addUnitAction, Proxy.ApplicationGuid, Proxy.CurrentUserGuid);
            Proxy.EventManager.AddRoutable(transactionId, addUnitAction);
        }


        /// <summary>
        /// Initializes the manual action.
        /// </summary>
        /// <param name="objAction">The object action.</param>
        /// <param name="guidApp">The guid application.</param>
        /// <param name="guidUser">The guid user.</param>
        public static void InitializeManualAction(RoutableAction objAction, Guid guidApp, Guid guidUser)
        {
            // Wraps an action in an operator-message event whose source is the given application
            // and user and whose timestamp is the action's own. The action uses the always-on
            // schedule and is marked handled by the client unless it is handled by the server.
            Synergis.Routables.Events.Event objEvent = EventBuilder.Build(EventType.OperatorMessage, true);

            objEvent.SourceApplication = guidApp;
            objEvent.SourceEntity = guidUser;
            objEvent.Timestamp = objAction.Timestamp;
            objAction.SourceEvent = objEvent;
            objAction.Schedule = Guids.AlwaysSchedule;

            if (!objAction.HandleByServer)
                objAction.HandledByClient = true;
        }

        /// <summary>
        /// Keeps one line per run of equal states. A state equal to m_lastEnrollmentState
        /// overwrites the last line, for example Initializing at 20% then 40% updates one line. A
        /// different state appends a new line and may promote the line before it. A null state
        /// never changes m_lastEnrollmentState.
        /// </summary>
        private void InsertItem(ManualUnitEnrollmentState? manualUnitEnrollmentState, string message, StatusItem.MessageStatus status)
        {
            StatusItem current;
            if (m_lastEnrollmentState.HasValue)
            {
                if (manualUnitEnrollmentState.HasValue && manualUnitEnrollmentState == m_lastEnrollmentState.Value)
                {
                    // Assumes the last line belongs to m_lastEnrollmentState, which holds because
                    // every path that sets that field also appends a line.
                    current = m_status[m_status.Count - 1];
                    current.Message = message;
                    current.Status = status;
                }
                else
                {
                    current = new StatusItem(message, status);
                    m_status.Add(current);
                    // current was just appended, so its index is Count - 1; an index above 0 means
                    // there is an earlier line.
                    if (manualUnitEnrollmentState.HasValue && m_status.IndexOf(current) > 0)
                    {
                        StatusItem previous = m_status[m_status.IndexOf(current) - 1];
                        if (previous.Status != StatusItem.MessageStatus.Info && previous.Status != StatusItem.MessageStatus.Warning)
                        {
                            previous.Status = StatusItem.MessageStatus.Success;

                            // Example: Contacting, then Initializing at 60%, then Created rewrites
                            // the Initializing line to resource 1763 followed by "(100%)" and
                            // marks it Success. After an Updated line this is skipped.
                            if (manualUnitEnrollmentState == ManualUnitEnrollmentState.Created
                                && m_lastEnrollmentState.Value != ManualUnitEnrollmentState.Updated)
                            {
                                previous.Message = TLanguage.GetString(1763) + "(" + (100).ToString() + "%)";
                            }
                        }
                    }
                }
            }
            else
            {
                current = new StatusItem(message, status);
                m_status.Add(current);
                // Runs for the first stated line of a showing, such as the first progress reply
                // after the role's Pending line.
                if (m_status.IndexOf(current) > 0 && m_status[m_status.IndexOf(current) - 1].Status != StatusItem.MessageStatus.Info)
                    m_status[m_status.IndexOf(current) - 1].Status = StatusItem.MessageStatus.Success;
            }

            if (manualUnitEnrollmentState.HasValue)
                m_lastEnrollmentState = manualUnitEnrollmentState;

            //Display back button if user can go to credential page
            if (status == StatusItem.MessageStatus.Error && GetPreviousPage() != null)
                StateMachine.WizardDialog.IsBackVisible = StateMachine.WizardDialog.IsBackEnabled = true;
        }

        /// <summary>
        /// Builds the Initializing line. Example: 45%, resource 0, parameters ["a","b"] gives the
        /// resource 1763 text followed by " (45%) - a b". At 0% the parameters are dropped as well,
        /// and a formatting failure in Present just leaves them out.
        /// </summary>
        private void OnManualUnitEnrollmentStateInitializing(AddUnitProgressAction addUnitProgressAction)
        {
            var parameters = string.Empty;
            try
            {
                parameters = Present(addUnitProgressAction.ResourceId, addUnitProgressAction.FormatParameters);
            }
            catch
            {
                parameters = string.Empty;
            }

            if (!string.IsNullOrEmpty(parameters))
            {
                parameters = " - " + parameters;
            }

            string message = TLanguage.GetString(1763);

            if (addUnitProgressAction.ProgressPercent > 0)
            {
                message = $"{message} ({addUnitProgressAction.ProgressPercent}%){parameters}";
            }

            InsertItem(addUnitProgressAction.State, message, StatusItem.MessageStatus.Pending);
        }

        /// <summary>
        /// At a percent above 0 the message becomes text, a space, then " - params", which gives
        /// two spaces before the dash. Otherwise only the resource 3405 text is shown.
        /// </summary>
        private void OnManualUnitEnrollmentStateWarning(AddUnitProgressAction addUnitProgressAction)
        {
            var parameters = string.Empty;
            try
            {
                parameters = Present(addUnitProgressAction.ResourceId, addUnitProgressAction.FormatParameters);
            }
            catch
            {
                parameters = string.Empty;
            }

            if (!string.IsNullOrEmpty(parameters))
            {
                parameters = " - " + parameters;
            }

            string message = TLanguage.GetString(3405);

            if (addUnitProgressAction.ProgressPercent > 0)
            {
                message = $"{message} {parameters}";
            }

            InsertItem(addUnitProgressAction.State, message, StatusItem.MessageStatus.Warning);
        }

        private void OnManualUnitEnrollmentStateContacting(AddUnitProgressAction addUnitProgressAction)
        {
            InsertItem(addUnitProgressAction.State, TLanguage.GetString(1762), StatusItem.MessageStatus.Pending);
        }

        /// <summary>
        /// A null parameter list counts as empty. Resource id 0 joins the parameters with spaces,
        /// for example ["a","b"] gives "a b". Any other id formats that resource's template, and
        /// string.Format throws when the template refers to a missing index.
        /// </summary>
        private static string Present(int formatResourceId, string[] parameters)
        {
            parameters = parameters ?? new string[] { };

            if (formatResourceId == 0)
                return String.Join(" ", parameters);

            string template = TLanguage.GetString(formatResourceId);
            return string.Format(template, parameters);
        }

        /// <summary>
        /// Goes through AppendItem, so each Updated reply adds its own Info line rather than
        /// overwriting.
        /// </summary>
        private void OnManualUnitEnrollmentStateUpdated(AddUnitProgressAction addUnitProgressAction)
        {
            AppendItem(addUnitProgressAction.State, Present(addUnitProgressAction.ResourceId, addUnitProgressAction.FormatParameters), StatusItem.MessageStatus.Info);
        }

        /// <summary>
        /// Ends tracking before adding the line, so later replies for this request are ignored.
        /// </summary>
        private void OnManualUnitEnrollmentStateFailed(AddUnitProgressAction addUnitProgressAction)
        {
            UnsubscribeProxyEvent();

            m_addUnitInfo = null;
            var message = m_unitEnrollmentErrorDelegate(addUnitProgressAction.UnitType, addUnitProgressAction.DeviceSpecificErrorCode);

            if (!string.IsNullOrEmpty(message))
            {
                message = $"({message})";
            }

            // Example: the delegate returns "timeout", giving the parameters ["(timeout)"]. If it
            // returns nothing and the action carries FormatParameters, those are used instead.
            // Otherwise the single parameter is an empty string.
            string[] parameters = string.IsNullOrEmpty(message) && addUnitProgressAction.FormatParameters != null ? addUnitProgressAction.FormatParameters : new string[] { message };

            // ResourceId 0 falls back to resource 1765, so this call never takes the join path in
            // Present.
            InsertItem(addUnitProgressAction.State, Present(addUnitProgressAction.ResourceId != 0 ? addUnitProgressAction.ResourceId : 1765, parameters), StatusItem.MessageStatus.Error);

            // Unit connection failed, allow user to access next page.
            StateMachine.WizardDialog.IsNextEnabled = true;
        }

        private void OnManualUnitEnrollmentStateCreatedEvent(AddUnitProgressAction addUnitProgressAction)
        {
            UnsubscribeProxyEvent();

            m_addUnitInfo = null;
            InsertItem(addUnitProgressAction.State, TLanguage.GetString(1764), StatusItem.MessageStatus.Success);

            // Unit connection success, allow user to access next page.
            StateMachine.WizardDialog.IsNextEnabled = true;
        }

        /// <summary>
        /// Adds a line only when a state is given. The previous line is promoted to Success only
        /// when the new index is at least 2 and the state differs from m_lastEnrollmentState, so
        /// the first list line is never promoted here.
        /// </summary>
        private void AppendItem(ManualUnitEnrollmentState? manualUnitEnrollmentState, string str, StatusItem.MessageStatus status)
        {
            if (manualUnitEnrollmentState.HasValue)
            {
                StatusItem current = new StatusItem(str, status);
                m_status.Add(current);
                if (m_status.IndexOf(current) - 1 > 0)
                {
                    ManualUnitEnrollmentState? lastEnrollmentState = this.m_lastEnrollmentState;
                    ManualUnitEnrollmentState? enrollmentState = manualUnitEnrollmentState;
                    // Written-out nullable inequality: true when the values differ or exactly one
                    // side is null. Example: last Initializing and new Updated promotes the
                    // Initializing line, while Updated after Updated leaves it alone.
                    if (!((lastEnrollmentState.GetValueOrDefault() == enrollmentState.GetValueOrDefault()) & (lastEnrollmentState != null == (enrollmentState != null))))
                        m_status[m_status.IndexOf(current) - 1].Status = StatusItem.MessageStatus.Success;
                }

                m_lastEnrollmentState = manualUnitEnrollmentState;

                //Display back button if user can go to credential page
                if (status == StatusItem.MessageStatus.Error && GetPreviousPage() != null)
                    StateMachine.WizardDialog.IsBackVisible = StateMachine.WizardDialog.IsBackEnabled = true;
            }
        }

        /// <summary>
        /// Called when a unit has been created or updated
        /// </summary>
        private void OnProxyRoutableReceived(object sender, Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.RoutableReceivedEventArgs e)
        {
            if (e.Routable is AddUnitProgressAction addUnitProgressAction)
            {
                // Null before a request is sent, after Created or Failed, or when the delegate
                // supplied no unit info; replies are then ignored.
                if (m_addUnitInfo != null)
                {
                    // A reply matches either by endpoint description equal to the unit address or
                    // by the stored request id, but the unit type must also match.
                    bool isMachingByEndPointDescription = addUnitProgressAction.EndPointDescription != null && m_addUnitInfo.Address.Equals(addUnitProgressAction.EndPointDescription);
                    bool isMatchingByRequestId = addUnitProgressAction.RequestId == m_creationRequestId;

                    // The default does nothing, so a mismatched reply or a state missing from the
                    // switch is dropped.
                    Action<AddUnitProgressAction> action = delegate { };

                    if (m_addUnitInfo.UnitType == addUnitProgressAction.UnitType &&
                        (isMachingByEndPointDescription || isMatchingByRequestId))
                    {
                        switch (addUnitProgressAction.State)
                        {
                            case ManualUnitEnrollmentState.Created: action = this.OnManualUnitEnrollmentStateCreatedEvent; break;
                            case ManualUnitEnrollmentState.Failed: action = this.OnManualUnitEnrollmentStateFailed; break;
                            case ManualUnitEnrollmentState.Initializing: action = this.OnManualUnitEnrollmentStateInitializing; break;
                            case ManualUnitEnrollmentState.Contacting: action = this.OnManualUnitEnrollmentStateContacting; break;
                            case ManualUnitEnrollmentState.Updated: action = this.OnManualUnitEnrollmentStateUpdated; break;
                            case ManualUnitEnrollmentState.Warning: action = this.OnManualUnitEnrollmentStateWarning; break;
                        }
                    }

                    action(addUnitProgressAction);
                }
            }
        }

        /// <summary>
        /// Stops and drops the timer on its first tick, so Next is enabled only once by it.
        /// </summary>
        private void OnTimerFinished(object state, EventArgs eventArgs)
        {
            StateMachine.WizardDialog.IsNextEnabled = true;

            if (m_finishDelayTimer != null)
            {
                m_finishDelayTimer.Stop();
                m_finishDelayTimer = null;
            }
        }

        /// <summary>
        /// Releases all managed and native resources.
        /// </summary>
        /// <param name="disposing">
        /// True to release both managed and native resources; false to release native resources only.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // Stops a pending timer so it cannot tick on a disposed page.
            if (disposing && (m_finishDelayTimer != null))
            {
                m_finishDelayTimer.Stop();
                m_finishDelayTimer = null;
            }

            // Dispose base class.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Shows the resource-14557 help topic only for unit type 3 after a Failed state and when a
        /// help service is found; in every other case it uses the base workspace help.
        /// </summary>
        public override void DisplayHelp()
        {
            // Display help on unit addition related errors
            if (m_unitType == 3 && m_lastEnrollmentState.HasValue && m_lastEnrollmentState == ManualUnitEnrollmentState.Failed)
            {
                // Workspace is set only when the state machine supplies one, so a missing
                // workspace or service falls through to base help.
                var helpService = Workspace?.Services.Get<Synergis.Common.Interfaces.Services.IHelpService>();

                if (helpService != null)
                {
                    helpService.ShowHelp(Synergis.Common.Enumerations.ApplicationType.Config, TLanguage.GetString(14557));
                    return;
                }
            }

            base.DisplayHelp();
        }
        #endregion
    }
    #endregion
}
