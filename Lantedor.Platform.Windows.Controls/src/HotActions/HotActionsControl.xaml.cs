/*
 * Shows the user's hot actions as a list of items that can be launched, and lets the user add,
 * edit, remove, reorder and run them. HotActions holds the IHotAction objects and is the source of
 * truth. Unless an edit is open, each change to it rebuilds the ActionItem wrappers the list
 * shows, saves the list to the hot action service when auto-save is on, and raises Modified.
 * Initialize must be called with a workspace first: it takes the datastore proxy, follows its
 * log-on and log-off events, and loads the list from the service while logged on. BeginEdit and
 * EndEdit batch changes into one refresh, and a load sets a flag so the reload neither saves back
 * nor raises Modified.
 */
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.FileChache;
using Lantedor.Synergis.Common.Interfaces.HotAction;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Routables.Actions;
using Lantedor.Synergis.Windows.Data;
using Lantedor.Utils;
using Lantedor.Windows.Controls;
using Lantedor.Workspace;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using ActionUsage = Lantedor.Synergis.Common.Enumerations.ActionUsage;
using Visibility = System.Windows.Visibility;
using CustomAction = Lantedor.Synergis.Routables.Actions.CustomAction;
using HotAction = Lantedor.Sentinel.Common.XmlBusinessObjects.User.HotAction;
using IActionService = Lantedor.Sentinel.Common.Interfaces.Services.IActionService;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;

namespace Lantedor.Platform.Windows.Controls.HotActions
{
    /// <summary>
    /// Interaction logic for HotActionsControl.xaml
    /// </summary>
    public sealed partial class HotActionsControl : UserControl, IDisposable
    {
        #region Dependency Properties

        /// <summary>
        /// Defaults to Guid.Empty.
        /// </summary>
        public static readonly DependencyProperty CurrentUserProperty = DependencyProperty.Register(
            "CurrentUser", typeof(Guid), typeof(HotActionsControl), new PropertyMetadata(Guid.Empty));

        /// <summary>
        /// Defaults to true.
        /// </summary>
        public static readonly DependencyProperty DisplayTitleProperty = DependencyProperty.Register(
            "DisplayTitle", typeof(bool), typeof(HotActionsControl), new PropertyMetadata(true));

        /// <summary>
        /// Defaults to Visible.
        /// </summary>
        public static readonly DependencyProperty EditButtonVisibilityProperty = DependencyProperty.Register(
            "EditButtonVisibility", typeof(Visibility), typeof(HotActionsControl), new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Read by the command handlers below. While it is true, the selected items cannot be
        /// launched through OnLaunchActionsCanExecute, and a double-click on an item opens the edit
        /// dialog instead of running the action.
        /// </summary>
        public static readonly DependencyProperty InEditModeProperty = DependencyProperty.Register(
            "InEditMode", typeof(bool), typeof(HotActionsControl), new PropertyMetadata(false));

        public static readonly DependencyProperty IsActionTriggeringEnabledProperty = DependencyProperty.Register(
            "IsActionTriggeringEnabled", typeof(bool), typeof(HotActionsControl), new PropertyMetadata(true));

        #endregion

        #region RoutedCommands

        /// <summary>
        /// The command objects are created once, in the static constructor. Add is also executed
        /// from code when the list itself is double-clicked.
        /// </summary>
        public static RoutedUICommand AddHotAction { get; private set; }
        public static RoutedUICommand EditHotAction { get; private set; }
        public static RoutedUICommand ExecuteActionManually { get; private set; }
        public static RoutedUICommand MoveDownHotAction { get; private set; }
        public static RoutedUICommand MoveUpHotAction { get; private set; }

        #endregion

        /// <summary>
        /// Read-only view over m_hotActionItems, exposed by HotActionItems. It reflects the changes
        /// of the collection it wraps, so the clear and refill in RefreshList are visible through
        /// it.
        /// </summary>
        private readonly ReadOnlyObservableCollection<ActionItem> m_hotActionsRO;
        /// <summary>
        /// The hot actions in display order. Its CollectionChanged handler rebuilds the displayed
        /// items in the same order, so an index here matches the list view index; the edit and move
        /// handlers rely on that.
        /// </summary>
        private readonly ObservableCollection<IHotAction> m_hotActions = new ObservableCollection<IHotAction>();
        private ObservableCollection<ActionItem> m_hotActionItems = new ObservableCollection<ActionItem>();
        /// <summary>
        /// Maps each displayed wrapper back to the IHotAction it was built from. It is rebuilt
        /// together with the items in RefreshList, and used to remove an item's hot action and to
        /// find the item to select again.
        /// </summary>
        private Dictionary<ActionItem, IHotAction> m_hotActionMap = new Dictionary<ActionItem, IHotAction>();
        /// <summary>
        /// Holds the action dialog while it is shown modally, so Dispose can close it. Reset to
        /// null when the dialog returns.
        /// </summary>
        private ActionSelectionDlg m_currentActionDlg;
        private bool m_disposed;
        /// <summary>
        /// True between BeginEdit and EndEdit. While it is set, collection changes and RefreshList
        /// calls return without rebuilding anything.
        /// </summary>
        private bool m_isEditing;
        /// <summary>
        /// True only while LoadFromActionService fills the list. The refresh that the load causes
        /// therefore neither writes the list back to the service nor raises Modified.
        /// </summary>
        private bool m_isSettingState;
        /// <summary>
        /// Guards the proxy subscription so the LoggedOn and LoggedOff handlers are attached at
        /// most once, and detached only when attached.
        /// </summary>
        private bool m_subscribed;

        static HotActionsControl()
        {
            AddHotAction = new RoutedUICommand("AddHotAction", "Add hot action", typeof(HotActionsControl));
            EditHotAction = new RoutedUICommand("EditHotAction", "Edit hot action", typeof(HotActionsControl));
            MoveUpHotAction = new RoutedUICommand("MoveUpHotAction", "Move up hot action", typeof(HotActionsControl));
            MoveDownHotAction = new RoutedUICommand("MoveDownHotAction", "Move down hot action", typeof(HotActionsControl));
            ExecuteActionManually = new RoutedUICommand("ExecuteActionManually", "Execute action manually", typeof(HotActionsControl));
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public HotActionsControl()
        {
            // The read-only view wraps this item collection once. RefreshList clears and refills
            // the same instance instead of replacing it, so the view stays valid.
            m_hotActionsRO = new ReadOnlyObservableCollection<ActionItem>(m_hotActionItems);
            InitializeComponent();
            // From here on, any add, remove, replace or move on HotActions triggers RefreshList,
            // unless an edit is open.
            m_hotActions.CollectionChanged += OnHotActionsCollectionChanged;
            // With auto-save on, each refresh outside a load writes the whole list to the hot
            // action service.
            EnableAutoSave = true;
        }

        /// <summary>
        /// Occurs when <see cref="HotActionsControl"/> has been modified
        /// </summary>
        public event EventHandler Modified;

        /// <summary>
        /// The current user
        /// </summary>
        public Guid CurrentUser
        {
            get { return (Guid)GetValue(CurrentUserProperty); }
            set { SetValue(CurrentUserProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to display a title for the list
        /// </summary>
        public bool DisplayTitle
        {
            get { return (bool)GetValue(DisplayTitleProperty); }
            set { SetValue(DisplayTitleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the visibility of the edit button
        /// </summary>
        public Visibility EditButtonVisibility
        {
            get { return (Visibility)GetValue(EditButtonVisibilityProperty); }
            set { SetValue(EditButtonVisibilityProperty, value); }
        }

        /// <summary>
        /// Whether to automatically saves every modification automatically to the <see cref="IHotActionService"/>
        /// </summary>
        public bool EnableAutoSave { get; set; }

        /// <summary>
        /// Wrappers rebuilt from HotActions on every refresh. Each rebuild creates new objects, so
        /// an ActionItem reference held across a refresh no longer belongs to the list.
        /// </summary>
        public ReadOnlyObservableCollection<ActionItem> HotActionItems
        {
            get { return m_hotActionsRO; }
        }

        /// <summary>
        /// Gets the collection of hot actions used to fill this control.
        /// </summary>
        public ObservableCollection<IHotAction> HotActions
        {
            get { return m_hotActions; }
        }

        /// <summary>
        /// Gets or sets whether the control is in edit mode
        /// </summary>
        public bool InEditMode
        {
            get { return (bool)GetValue(InEditModeProperty); }
            set { SetValue(InEditModeProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether hot action are triggered
        /// </summary>
        public bool IsActionTriggeringEnabled
        {
            get { return (bool)GetValue(IsActionTriggeringEnabledProperty); }
            set { SetValue(IsActionTriggeringEnabledProperty, value); }
        }

        /// <summary>
        /// Taken from the workspace in Initialize. The CanExecute handlers check it, together with
        /// the log-on state, before enabling commands.
        /// </summary>
        private IDatastoreProxy Proxy { get; set; }

        private IWorkspace Workspace { get; set; }

        #region IDisposable

        /// <summary>
        /// Disposes the object
        /// </summary>
        public void Dispose()
        {
            // Calls after the first one do nothing.
            if (!m_disposed)
            {
                // Closes a dialog still open from an add, an edit or a manual execution before the
                // lists are torn down.
                if (m_currentActionDlg != null)
                {
                    m_currentActionDlg.Close();
                    m_currentActionDlg.Dispose();
                }
                if (m_hotActions != null)
                {
                    // The handler is detached before Clear. Otherwise the Clear would trigger a
                    // refresh, and auto-save would write an empty list to the service.
                    m_hotActions.CollectionChanged -= OnHotActionsCollectionChanged;
                    m_hotActions.Clear();
                }
                if (m_hotActionItems != null)
                {
                    m_hotActionItems.Clear();
                    m_hotActionItems = null;
                }
                if (m_hotActionMap != null)
                {
                    m_hotActionMap.Clear();
                    m_hotActionMap = null;
                }
                // UnsubscribeProxy needs Proxy to detach its handlers, so it runs before Proxy is
                // cleared. UnsubscribeService finds the service through Workspace.
                UnsubscribeProxy();
                UnsubscribeService();
                Proxy = null;
                m_disposed = true;
            }
        }

        #endregion

        #region Commands handlers

        /// <summary>
        /// Enabled only while logged on; otherwise CanExecute keeps its default false. Handled is
        /// always set, so the query stops here.
        /// </summary>
        private void OnAddCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (Proxy != null && Proxy.Login.IsLoggedOn)
            {
                e.CanExecute = true;
            }
            e.Handled = true;
        }

        private void OnAddExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // While the modal dialog is up, the bubble popup hosting this control is kept open and
            // taken off topmost. It then neither closes when focus moves nor covers the dialog;
            // both settings are restored afterwards.
            MakePopupStayOpen(true);
            BubblePopup popup = GetPopup();
            if (popup != null)
                popup.IsTopmost = false;
            using (ActionSelectionDlg dlg = new ActionSelectionDlg())
            {
                m_currentActionDlg = dlg;
                // The last argument is true here, but false in ExecuteActionManuallyExecuted,
                // where its comment calls false the non strict mode.
                dlg.Initialize(Workspace, ActionUsage.OneShot, true);

                if (dlg.ShowDialog().GetValueOrDefault())
                {
                    RoutableAction action = dlg.Action;
                    if (action != null)
                    {
                        // The chosen action is serialized into a new hot action model.
                        // BuildActionItem wraps the model in an adapter, and InsertAction adds the
                        // adapter, whose collection change refreshes the list, saves it and raises
                        // Modified.
                        HotAction hotAction = new HotAction();
                        hotAction.ActionType = action.ActionType;
                        hotAction.Description = dlg.Description;
                        hotAction.Payload = action.SerializeToXml();
                        ActionItem actionItem = ActionItem.BuildActionItem(Workspace, hotAction);
                        InsertAction(actionItem);
                    }
                }
                m_currentActionDlg = null;
            }
            MakePopupStayOpen(false);
            if (popup != null)
                popup.IsTopmost = true;

        }

        private void OnCurrentUserHotActionsChanged(object sender, EventArgs e)
        {
            // The service event may arrive off the UI thread. In that case it is re-invoked
            // synchronously on the dispatcher, and the reload runs there.
            if (!CheckAccess())
            {
                Dispatcher.Invoke(new EventHandler(OnCurrentUserHotActionsChanged), sender, e);
                return;
            }
            LoadFromActionService();
        }

        private void OnEditCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (Proxy != null && Proxy.Login.IsLoggedOn)
            {
                // Editing needs exactly one selected item.
                e.CanExecute = m_lvActions.SelectedItems.Count == 1;
            }
            e.Handled = true;
        }

        private void OnEditExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            ActionItem actionItem = m_lvActions.SelectedItem as ActionItem;
            // The list view index is used directly as an index into m_hotActions. This holds
            // because RefreshList builds one item per hot action, in the same order.
            int index = m_lvActions.SelectedIndex;
            if (actionItem != null)
            {
                MakePopupStayOpen(true);
                BubblePopup popup = GetPopup();
                if (popup != null)
                    popup.IsTopmost = false;
                using (ActionSelectionDlg dlg = new ActionSelectionDlg())
                {
                    m_currentActionDlg = dlg;
                    // The dialog gets a clone of the action, so cancelling leaves the item's
                    // action untouched.
                    dlg.Initialize(Workspace, ActionUsage.OneShot, actionItem.Action.Clone(), actionItem.Description);
                    if (dlg.ShowDialog().GetValueOrDefault())
                    {
                        RoutableAction action = dlg.Action;
                        if (action != null)
                        {
                            // Setting Action and then Description each writes through to the same
                            // underlying hot action via UpdateHotAction, as long as the
                            // description is not empty.
                            actionItem.Action = dlg.Action;
                            actionItem.Description = dlg.Description;
                            // Assigning the same hot action back raises a Replace change. That
                            // triggers RefreshList, which rebuilds the items and saves them; the
                            // selection is then set again to the edited position.
                            m_hotActions[index] = actionItem.ToHotAction();
                            m_lvActions.SelectedIndex = index;
                        }
                    }
                    m_currentActionDlg = null;
                }
                MakePopupStayOpen(false);
                if (popup != null)
                    popup.IsTopmost = true;
            }
        }

        private void OnEnterEditModeClick(object sender, RoutedEventArgs e)
        {
            InEditMode = true;
        }

        private void OnExitEditModeClick(object sender, RoutedEventArgs e)
        {
            InEditMode = false;
        }

        private void OnHotActionsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Changes made during an edit are gathered up, and EndEdit performs the single
            // refresh.
            if (m_isEditing)
            {
                return;
            }
            RefreshList();
        }

        private void OnLaunchActionCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Handles a single item passed as the command parameter. It is enabled only when that
            // item is displayed, that is, when its hot action could execute at the last visibility
            // check.
            if (e.Parameter is ActionItem)
            {
                ActionItem actionItem = (ActionItem)e.Parameter;
                e.CanExecute = actionItem.IsDisplayed;
            }
            e.Handled = true;
        }

        private void OnLaunchActionExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            LaunchAction(e.Parameter as ActionItem);
        }

        private void OnLaunchActionsCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Launching the selection is disabled in edit mode and when nothing is selected.
            if (m_lvActions.SelectedItems.Count > 0 && !InEditMode)
            {
                e.CanExecute = true;
            }
            e.Handled = true;
        }

        private void OnLaunchActionsExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // The selection is copied before the loop. A failed launch calls RefreshList, which
            // rebuilds the items and changes SelectedItems while the loop runs.
            List<ActionItem> items = new List<ActionItem>();
            foreach (object obj in m_lvActions.SelectedItems)
            {
                items.Add((ActionItem)obj);
            }
            foreach (ActionItem actionItem in items)
            {
                LaunchAction(actionItem);
            }
        }

        private void OnListBoxItemMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount >= 1)
            {
                ActionItem actionItem = m_lvActions.SelectedItem as ActionItem;
                if (actionItem != null)
                {
                    // Reads Proxy without a null check. In the Config or Design application, or in
                    // edit mode, the double-click edits the selected item; otherwise it runs the
                    // action.
                    if (Proxy.ApplicationType == ApplicationType.Config || Proxy.ApplicationType == ApplicationType.Design || InEditMode)
                    {
                        // Called with null arguments, which OnEditExecuted does not read.
                        OnEditExecuted(this, null);
                    }
                    else
                    {
                        LaunchAction(actionItem);
                    }
                }
                e.Handled = true;
            }
        }

        private void OnListBoxMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount >= 2)
            {
                // Goes through the Add command, so the same log-on check gates the dialog.
                if (AddHotAction.CanExecute(null, sender as IInputElement))
                {
                    AddHotAction.Execute(null, sender as IInputElement);
                }
                e.Handled = true;
            }
        }

        #endregion

        #region Event delegates

        private void OnModified()
        {
            // Raised from RefreshList after each refresh that is not part of a load.
            if (Modified != null)
            {
                Modified(this, EventArgs.Empty);
            }
        }

        private void OnProxyLoggedOff(object sender, LoggedOffEventArgs e)
        {
            // Only the service subscription is dropped. The proxy handlers stay attached, so a
            // later log-on can subscribe again and reload.
            if (Proxy != null)
            {
                UnsubscribeService();
            }
        }

        private void OnProxyLoggedOn(object sender, LoggedOnEventArgs e)
        {
            // On each log-on the service is subscribed again and the list is reloaded for the new
            // session.
            if (Proxy != null)
            {
                SubscribeService();
                LoadFromActionService();
            }
        }

        private void OnRemoveCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (Proxy != null && Proxy.Login.IsLoggedOn)
            {
                // Removing needs at least one selected item.
                e.CanExecute = m_lvActions.SelectedItems.Count > 0;
            }
            e.Handled = true;
        }

        private void OnRemoveExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            bool confirm;

            // Outside the Config application the user confirms with a Yes/No message box built
            // from localized strings. In Config the removal goes ahead without asking.
            if (Proxy.ApplicationType != ApplicationType.Config)
            {
                MakePopupStayOpen(true);
                confirm = EmoMessageBox.Show(TLanguage.GetString(2345), string.Empty, TLanguage.GetString(1007), TLanguage.GetString(1740), EmoMessageBoxImage.Question, EmoMessageBoxInput.YesNo).Input == EmoMessageBoxInput.Yes;
                MakePopupStayOpen(false);
            }
            else
            {
                confirm = true;
            }

            if (confirm)
            {
                try
                {
                    // The edit batches the removals; otherwise each Remove would rebuild the items
                    // in the middle of the loop. EndEdit runs in finally, so the single refresh,
                    // save and Modified happen even if a removal throws.
                    BeginEdit();
                    // Copied into an array before removing, because the selection changes as items
                    // go away.
                    ActionItem[] actionItems = new ActionItem[m_lvActions.SelectedItems.Count];
                    m_lvActions.SelectedItems.CopyTo(actionItems, 0);
                    foreach (ActionItem actionItem in actionItems)
                    {
                        // Removes through the map. This works because the items in the array came
                        // from the latest refresh and no refresh runs during the edit.
                        RemoveAction(actionItem);
                    }
                }
                finally
                {
                    EndEdit();
                }
            }
        }

        #endregion

        /// <summary>
        /// Begins an edit
        /// </summary>
        public void BeginEdit()
        {
            // Must be paired with EndEdit. Nesting is not counted, so any EndEdit ends the edit.
            m_isEditing = true;
        }

        /// <summary>
        /// Ends an edit
        /// </summary>
        public void EndEdit()
        {
            m_isEditing = false;
            // The flag is cleared before RefreshList, which would otherwise return at once.
            RefreshList();
        }

        /// <summary>
        /// Initializes this control
        /// </summary>
        /// <param name="workspace">A reference to the <see cref="IWorkspace"/></param>
        public void Initialize(IWorkspace workspace)
        {
            // Throws ArgumentNullException for a null workspace.
            if (workspace == null)
            {
                throw new ArgumentNullException("workspace");
            }
            Workspace = workspace;

            Proxy = workspace.Proxy;
            // Attaches the log-on and log-off handlers. m_subscribed keeps a second Initialize
            // from attaching them again.
            SubscribeProxy();

            // When the user is already logged on, no LoggedOn event comes for this session, so the
            // service is subscribed and the list loaded now.
            if (Proxy.Login.IsLoggedOn)
            {
                SubscribeService();
                LoadFromActionService();
            }
        }

        /// <summary>
        /// Loads the hot actions of the current user from the hot action service
        /// </summary>
        public void LoadFromActionService()
        {
            // Does nothing without a proxy or a log-on.
            if (Proxy == null || !Proxy.Login.IsLoggedOn)
            {
                return;
            }
            try
            {
                // The order matters. The flag is set before BeginEdit and cleared after EndEdit,
                // so the one refresh that EndEdit performs runs with the flag up and skips both
                // the save and Modified.
                m_isSettingState = true;
                BeginEdit();
                // Null when there is no workspace or no hot action service. The list is still
                // cleared, so it ends up empty.
                IList<IHotAction> hotActions = RetrieveUserHotAction();
                HotActions.Clear();
                if (hotActions != null)
                {
                    foreach (IHotAction hotAction in hotActions)
                    {
                        // Each Add raises a collection change, but BeginEdit makes those return
                        // without refreshing.
                        HotActions.Add(hotAction);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged, not rethrown. The finally still refreshes with whatever was
                // added before the failure.
                GlobalLogManager.GetClassLogger(typeof(HotActionsControl)).Error?.Trace(ex);
            }
            finally
            {
                EndEdit();
                m_isSettingState = false;
            }
        }

        /// <summary>
        /// Refresh the list
        /// This method is called everytime something in the collection changes.
        /// </summary>
        public void RefreshList()
        {
            // Fast return if we are in the middle of editing!
            if (m_isEditing)
            {
                return;
            }

            // Save selected item
            ActionItem oldSelectedActionItem = m_lvActions.SelectedItem as ActionItem;
            // The selection is remembered by its hot action, because the rebuild replaces every
            // ActionItem.
            IHotAction oldSelectedHotAction = null;

            if (oldSelectedActionItem != null)
            {
                oldSelectedHotAction = oldSelectedActionItem.ToHotAction();
            }

            // Refresh
            m_hotActionItems.Clear();
            m_hotActionMap.Clear();
            // Only displayed items are numbered, starting at 1, and a hidden item keeps 0 as a
            // fresh object. Example: for hot actions A, B (hidden) and C, A gets index 1 and C
            // gets 2, so C's hot key text reads Ctrl+F2.
            int index = 1;
            foreach (var hotAction in HotActions)
            {
                ActionItem actionItem = ActionItem.BuildActionItem(Workspace, hotAction);
                m_hotActionItems.Add(actionItem);
                // Map keys are the new wrappers, so RemoveAction and the selection lookup work
                // only with items from this rebuild.
                m_hotActionMap.Add(actionItem, hotAction);

                if (actionItem != null && actionItem.IsDisplayed)
                {
                    actionItem.Index = index;
                    ++index;
                }
            }

            // Makes the list view read its items source again after the rebuild.
            var itemsSourceExpression = BindingOperations.GetBindingExpression(m_lvActions, ItemsControl.ItemsSourceProperty);
            itemsSourceExpression.UpdateTarget();

            // Restore selected item
            ActionItem newSelectedActionItem = null;

            if (oldSelectedHotAction != null)
            {
                foreach (var pair in m_hotActionMap)
                {
                    // Finds the new item whose hot action equals the previously selected one. If
                    // none matches, the selection is cleared.
                    if (pair.Value.Equals(oldSelectedHotAction))
                    {
                        newSelectedActionItem = pair.Key;
                        break;
                    }
                }
            }

            m_lvActions.SelectedItem = newSelectedActionItem;

            // Skipped during a load, so data just read from the service is not written straight
            // back.
            if (EnableAutoSave && !m_isSettingState)
            {
                SaveToHotActionService();
            }

            if (!m_isSettingState)
            {
                // Like the save, Modified is raised only for changes that did not come from a
                // load.
                OnModified();
            }
        }

        /// <summary>
        /// Refresh the list visibility list
        /// This method update the visibility on every hotaction item.
        /// </summary>
        public void RefreshListVisibility()
        {
            // Re-evaluates whether each existing item can execute and renumbers the displayed
            // ones, without rebuilding anything. Unlike RefreshList it neither saves nor raises
            // Modified, and an item that is now hidden keeps its previous number.
            int index = 1;

            foreach (var hotActionItem in HotActionItems)
            {
                hotActionItem.RefreshVisibility();

                if (hotActionItem.IsDisplayed)
                {
                    hotActionItem.Index = index;
                    ++index;
                }
            }

            var itemsSourceExpression = BindingOperations.GetBindingExpression(m_lvActions, ItemsControl.ItemsSourceProperty);
            itemsSourceExpression.UpdateTarget();
        }

        private void ExecuteActionManuallyCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enabled whenever logged on, whatever is selected.
            e.CanExecute = Proxy != null && Proxy.Login.IsLoggedOn;
            e.Handled = true;
        }

        private void ExecuteActionManuallyExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            MakePopupStayOpen(true);
            using (ActionSelectionDlg dlg = new ActionSelectionDlg())
            {
                m_currentActionDlg = dlg;
                // Must be non strict Such that the emergency state action may be executed.
                dlg.Initialize(Workspace, ActionUsage.OneShot, false);
                dlg.IsEmailServerMandatory = true;

                try
                {
                    BubblePopup popup = GetPopup();
                    if (popup != null)
                        popup.IsTopmost = false;
                    if (dlg.ShowDialog().GetValueOrDefault())
                    {
                        RoutableAction action = dlg.Action;
                        if (action != null && Workspace != null)
                        {
                            // The action is launched through the action service, not as a hot
                            // action. If no such service is registered, nothing happens.
                            var wv5Service = Workspace.Services.Get<IActionService>();

                            if (wv5Service != null)
                            {
                                // When the service refuses, the user gets one of two localized
                                // warnings: one when the workspace lacks the privilege for the
                                // action type, another otherwise.
                                if (wv5Service.CanExecute(action))
                                {
                                    // The notification text is a localized format string filled in
                                    // with the localized action name.
                                    string msg = string.Format(TLanguage.GetString(18642), TLanguage.GetString(action.ActionName));
                                    wv5Service.LaunchActionWithNotification(action, msg);
                                }
                                else if (!Workspace.Privileges.HasPrivilege(action.ActionType))
                                {
                                    EmoMessageBox.Show(TLanguage.GetString(2338), string.Empty, TLanguage.GetString(19), EmoMessageBoxImage.Warning);
                                }
                                else
                                {
                                    EmoMessageBox.Show(TLanguage.GetString(2350), string.Empty, TLanguage.GetString(19), EmoMessageBoxImage.Warning);
                                }
                            }
                        }
                    }

                    if (popup != null)
                        popup.IsTopmost = true;
                }
                catch (SecurityException)
                {
                    // A security exception shows the same localized warning as a missing
                    // privilege.
                    EmoMessageBox.Show(TLanguage.GetString(2338), string.Empty, TLanguage.GetString(19), EmoMessageBoxImage.Warning);
                }

                m_currentActionDlg = null;
            }
            MakePopupStayOpen(false);
        }

        private void InsertAction(ActionItem actionItem)
        {
            // A null item is ignored. A hot action that cannot execute now is rejected with a
            // warning instead of being added.
            if (actionItem != null)
            {
                if (!actionItem.IsDisplayed)
                {
                    EmoMessageBox.Show(TLanguage.GetString(2338), string.Empty, TLanguage.GetString(19), EmoMessageBoxImage.Warning);
                    return;
                }
                // Adding to the collection triggers the refresh, the auto-save and Modified.
                m_hotActions.Add(actionItem.ToHotAction());
            }
        }

        private void LaunchAction(ActionItem actionItem)
        {
            if (actionItem != null)
            {
                // Stays false when the hot action is missing, cannot execute, returns false or
                // throws a SecurityException. Each of these shows the warning and rebuilds the
                // list, which re-evaluates which items are displayed.
                bool result = false;
                IHotAction hotAction = actionItem.ToHotAction();
                if (hotAction != null && hotAction.CanExecute())
                {
                    try
                    {
                        result = hotAction.Execute();
                    }
                    catch (SecurityException)
                    {
                        // Sometimes, action buttons get created with Dispatcher. If an exception is thrown
                        // the UI freezes. Cautious people might wonder why we are not just protecting the
                        // Dispatcher call. Just to make sure we don't freeze and catch the unexpected. This
                        // code needs to be synchronized with code in Security Panel Editor.
                    }
                }

                if (result == false)
                {
                    EmoMessageBox.Show(TLanguage.GetString(2338), string.Empty, TLanguage.GetString(19), EmoMessageBoxImage.Warning);
                    RefreshList();
                }
            }
        }

        private BubblePopup GetPopup()
        {
            BubblePopup popup = null;
            DependencyObject parent = this;
            // Climbs the visual tree. At a BubbleControl it switches to that control's logical
            // parent and stops if that parent is a BubblePopup; otherwise it keeps climbing from
            // there. Returns null once the root is passed without a match.
            while ((popup == null) && (parent != null))
            {
                parent = VisualTreeHelper.GetParent(parent);
                if (parent is BubbleControl)
                {
                    parent = LogicalTreeHelper.GetParent(parent);
                    // The plug-in viewer can use both popup and Grid, 
                    // so we need need to look for the correct parent.
                    if (parent is BubblePopup)
                    {
                        popup = parent as BubblePopup;
                    }
                }
            }
            return popup;
        }

        private void MakePopupStayOpen(bool stay)
        {
            // Has no effect when the control is not hosted in a bubble popup.
            BubblePopup popup = GetPopup();
            if (popup != null)
            {
                popup.StaysOpen = stay;
            }
        }

        private void MoveDownCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (Proxy != null && Proxy.Login.IsLoggedOn)
            {
                // Example with three hot actions: the items at indices 0 and 1 can move down, the
                // one at index 2 cannot.
                e.CanExecute = m_lvActions.SelectedIndex >= 0 && m_lvActions.SelectedIndex < m_hotActions.Count - 1 && m_lvActions.SelectedItems.Count == 1;
            }
            e.Handled = true;
        }

        private void MoveDownExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (m_lvActions.SelectedItems.Count == 1)
            {
                int index = m_lvActions.SelectedIndex;
                // Checked again, because the command can be executed without a fresh CanExecute
                // query.
                if ((index < m_hotActions.Count - 1) && (index >= 0))
                {
                    // Move raises a collection change, so RefreshList rebuilds and saves. The
                    // selection is then put on the moved entry at index + 1.
                    m_hotActions.Move(index, (index + 1));
                    m_lvActions.SelectedIndex = (index + 1);
                }
            }
        }

        private void MoveUpCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (Proxy != null && Proxy.Login.IsLoggedOn)
            {
                // The item at index 0 cannot move up, and exactly one item must be selected.
                e.CanExecute = (m_lvActions.SelectedIndex > 0 && m_lvActions.SelectedItems.Count == 1);
            }
            e.Handled = true;
        }

        private void MoveUpExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (m_lvActions.SelectedItems.Count == 1)
            {
                int index = m_lvActions.SelectedIndex;
                if (index > 0)
                {
                    m_hotActions.Move(index, (index - 1));
                    m_lvActions.SelectedIndex = (index - 1);
                }
            }
        }

        private void RemoveAction(ActionItem actionItem)
        {
            // An item that is not a key in the map, such as one from an older refresh, is ignored.
            if (m_hotActionMap.ContainsKey(actionItem))
            {
                m_hotActions.Remove(m_hotActionMap[actionItem]);
            }
        }

        private IHotActionService RetrieveHotActionService()
        {
            IHotActionService hotActionService = null;
            // Returns null before Initialize or when the workspace has no hot action service.
            // Callers then have nothing to load, save or subscribe to.
            if (Workspace != null)
            {
                hotActionService = this.Workspace.Services.Get<IHotActionService>();
            }
            return hotActionService;
        }
        
        private IList<IHotAction> RetrieveUserHotAction()
        {
            IList<IHotAction> actions = null;
            var service = RetrieveHotActionService();
            if (service != null)
            {
                actions = service.HotActions;
            }
            return actions;
        }

        /// <summary>
        /// Saves the hot actions into the hot action service
        /// </summary>
        private void SaveToHotActionService()
        {
            // Returns without saving while logged off.
            if (!Proxy.Login.IsLoggedOn)
            {
                return;
            }

            try
            {
                // ToList copies the control's collection into a new list, so the service is not
                // handed the live collection.
                var hotActionService = RetrieveHotActionService();
                if (hotActionService != null)
                {
                    // Convert back the hot action list to a list in the service and set it
                    hotActionService.HotActions = HotActions.ToList();
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so a failed save does not stop the refresh
                // that triggered it.
                GlobalLogManager.GetClassLogger(typeof(HotActionsControl)).Error?.Trace(ex);
            }
        }
            

        private void SubscribeProxy()
        {
            if (!m_subscribed && Proxy != null)
            {
                Proxy.LoggedOn += OnProxyLoggedOn;
                Proxy.LoggedOff += OnProxyLoggedOff;
                m_subscribed = true;
            }
        }

        private void SubscribeService()
        {
            var service = RetrieveHotActionService();
            if (service != null)
            {
                // Changes the service reports, for example ones made elsewhere, reload the whole
                // list through OnCurrentUserHotActionsChanged.
                service.HotActionsChanged += OnCurrentUserHotActionsChanged;
            }
            
        }
        private void UnsubscribeProxy()
        {
            if (m_subscribed && Proxy != null)
            {
                Proxy.LoggedOn -= OnProxyLoggedOn;
                Proxy.LoggedOff -= OnProxyLoggedOff;
                m_subscribed = false;
            }
        }
        private void UnsubscribeService()
        {
            var service = RetrieveHotActionService();
            if (service != null)
            {
                service.HotActionsChanged -= OnCurrentUserHotActionsChanged;
            }
        }

        /// <summary>
        /// Represents an item in the list box of the hot actions control in which hot actions can be executed inside Config Tool, System Admin and other tools.
        /// The hot action is the one which contains the action but also the ID used to save the hot action for each user in the user extension. Basically there
        /// is one hot action, which contains an action, per hot action control. Action items are the "refined" view of the actions inside the hot action
        /// in order to represent them in the list box in the hot action control.
        /// </summary>
        public sealed class ActionItem : DependencyObject
        {
            // Using a DependencyProperty as the backing store for DisplayName.  This enables animation, styling, binding, etc...
            public static readonly DependencyProperty DisplayNameProperty = DependencyProperty.Register(
                "DisplayName", typeof(string), typeof(ActionItem));

            // Using a DependencyProperty as the backing store for HotKeyDescription.  This enables animation, styling, binding, etc...
            public static readonly DependencyProperty HotKeyDescriptionProperty = DependencyProperty.Register(
                "HotKeyDescription", typeof(string), typeof(ActionItem));

            // Using a DependencyProperty as the backing store for ImageSource.  This enables animation, styling, binding, etc...
            public static readonly DependencyProperty ImageSourceProperty = DependencyProperty.Register(
                "ImageSource", typeof(ImageSource), typeof(ActionItem));
            /// <summary>
            /// Read-only dependency property. Only code holding this key can set it: here the
            /// internal IsDisplayed setter and the ClearValue in RefreshVisibility.
            /// </summary>
            private static readonly DependencyPropertyKey IsDisplayedPropertyKey = DependencyProperty.RegisterReadOnly(
                "IsDisplayed", typeof(bool), typeof(ActionItem), new PropertyMetadata());
            public static readonly DependencyProperty IsDisplayedProperty = IsDisplayedPropertyKey.DependencyProperty;

            /// <summary>
            /// The hot action this item presents. It is fixed for the item's lifetime and returned
            /// by ToHotAction, so edits made through the item change this same object.
            /// </summary>
            private readonly IHotAction m_hotAction;
            /// <summary>
            /// True only during the constructor, so setting Action and Description there does not
            /// write back to the hot action.
            /// </summary>
            private readonly bool m_isInitializing;
            private RoutableAction m_action;
            private string m_description;
            private int m_index;


            /// <summary>
            /// Private constructor to build an ActionItem which represents an item in the list box of hot actions.
            /// </summary>
            /// <param name="workspace">Application context</param>
            /// <param name="hotAction">The hot action to create action item from</param>
            private ActionItem(IWorkspace workspace, IHotAction hotAction)
            {
                m_isInitializing = true;

                Workspace = workspace;
                m_hotAction = hotAction;
                // Goes through the setter so DisplayName is filled. A null description equals the
                // initial null and sets nothing.
                Description = hotAction.Description;

                // If the hot action yields no action, Action and ImageSource stay unset, but
                // visibility is still evaluated.
                RoutableAction routableAction = hotAction.ToAction();
                if (routableAction != null)
                {
                    Action = routableAction;
                    {
                        // A custom action uses the icon named by its type descriptor, fetched from
                        // the proxy's file cache, and a custom action whose type has no descriptor
                        // gets the generic action icon. Any other action uses its own Icon id. A
                        // missing cached file or image leaves the icon null.
                        var customAction = routableAction as CustomAction;
                        ImageSource icon;
                        if (customAction != null)
                        {
                            var descriptor = ActionBuilder.GetCustomActionTypeDescriptor(customAction.CustomActionType);
                            if (descriptor != null)
                            {
                                var guid = descriptor.GetIconGuid();
                                FileCacheInfo fileCacheInfo = workspace.Proxy.FileCacheManager.GetFile(guid);
                                icon = fileCacheInfo?.GetImage()?.ToBitmapSource();
                            }
                            else
                            {
                                // Action description not found, default to generic action
                                icon = ImageProvider.GetImageSource(Epsilon.OEImageId.Icg_ActionGeneric);
                            }
                        }
                        else
                        {
                            icon = ImageProvider.GetImageSource(routableAction.Icon);
                        }
                        ImageSource = icon;
                    }

                }

                // Evaluated once here. Later changes to privileges or log-on need
                // RefreshVisibility or a rebuild to show.
                RefreshVisibility();

                m_isInitializing = false;
            }

            /// <summary>
            /// Gets or sets the action property of the hot action which is directly a proxy of the action within the hot action.
            /// </summary>
            public RoutableAction Action
            {
                get { return m_action; }
                set
                {
                    // Writes through to the hot action, then re-evaluates visibility, since the
                    // new action may not be executable.
                    m_action = value;
                    UpdateHotAction();
                    RefreshVisibility();
                }
            }

            /// <summary>
            /// Gets or sets the description property of the hot action which is directly a proxy of the description within the hot action.
            /// </summary>
            public string Description
            {
                get { return m_description; }
                set
                {
                    // string.Compare treats two nulls as equal, so assigning null to a fresh item
                    // does nothing. Any other difference, including a change of case only, updates
                    // the hot action and the display name.
                    if (string.Compare(value, m_description) != 0)
                    {
                        m_description = value;
                        UpdateHotAction();
                        UpdateDisplayName();
                    }
                }
            }

            /// <summary>
            /// Gets or sets the display name of the hot action. This display name will be shown as a tooltip on the action's launch button.
            /// </summary>
            public string DisplayName
            {
                get { return (string)GetValue(DisplayNameProperty); }
                set { SetValue(DisplayNameProperty, value); }
            }

            /// <summary>
            /// Gets or sets the short cut keys populated for function keys F1 to F12
            /// </summary>
            public string HotKeyDescription
            {
                get { return (string)GetValue(HotKeyDescriptionProperty); }
                set { SetValue(HotKeyDescriptionProperty, value); }
            }

            /// <summary>
            /// Gets or sets the image source of the ActionItem.
            /// </summary>
            public ImageSource ImageSource
            {
                get { return (ImageSource)GetValue(ImageSourceProperty); }
                set { SetValue(ImageSourceProperty, value); }
            }

            /// <summary>
            /// Gets or sets the hot key index of the hot key action.
            /// </summary>
            public int Index
            {
                get { return m_index; }
                set
                {
                    // Only a changed index refreshes the hot key text.
                    if (value != m_index)
                    {
                        m_index = value;
                        UpdateDisplayName();
                    }
                }
            }

            /// <summary>
            /// Gets whether the action is displayed to the user
            /// </summary>
            public bool IsDisplayed
            {
                get { return (bool)GetValue(IsDisplayedProperty); }
                // Internal so that the HotActionsControl can refresh the visibility of hot actions on login change
                internal set { SetValue(IsDisplayedPropertyKey, value); }
            }

            /// <summary>
            /// Gets a reference to the <see cref="IWorkspace"/> instance
            /// </summary>
            public IWorkspace Workspace { get; private set; }

            public void RefreshVisibility()
            {
                // Clearing drops the previous value, so without a hot action IsDisplayed falls
                // back to the metadata default, false.
                ClearValue(IsDisplayedPropertyKey);
                // Need to set it first, since CanExecute might depend on the Action getter
                if (m_hotAction != null)
                {
                    IsDisplayed = m_hotAction.CanExecute();
                }
            }

            public override string ToString()
            {
                // The list text falls back to DisplayName, which stays null until a description is
                // set.
                return DisplayName;
            }

            /// <summary>
            /// Creates an ActionItem object from a HotAction object
            /// </summary>
            /// <param name="workspace">Application context</param>
            /// <param name="hotAction">The hot action model object</param>
            /// <returns>A reference to a newly created ActionItem</returns>
            internal static ActionItem BuildActionItem(IWorkspace workspace, HotAction hotAction)
            {

                // A hot action model is wrapped in a HotActionAdapter to give the IHotAction the
                // item works with.
                HotActionAdapter adapter = new HotActionAdapter(workspace, hotAction);
                return BuildActionItem(workspace, adapter);
            }

            internal static ActionItem BuildActionItem(IWorkspace workspace, IHotAction hotAction)
            {
                ActionItem item = null;

                // Returns null when either argument is null.
                if (workspace != null && hotAction != null)
                {
                    item = new ActionItem(workspace, hotAction);

                }
                return item;
            }

            internal IHotAction ToHotAction()
            {
                // Returns the same object the item was built from, which is why RefreshList can
                // match a selection by equality with it.
                return m_hotAction;
            }

            /// <summary>
            /// Updates the text image source and the tooltip
            /// </summary>
            private void UpdateDisplayName()
            {
                // Example: Index 3 gives Ctrl+F3, while Index 12 or above gives an empty hot key
                // text.
                DisplayName = m_description;
                //Shortcuts are Ctrl+F1, Ctrl+F2, ..., Ctrl+F11
                HotKeyDescription = (Index < 12) ? string.Format("Ctrl+F{0}", Index) : string.Empty;
            }

            /// <summary>
            /// Updates the corresponding <see cref="IHotAction"/> when <see cref="Action"/> or <see cref="Description"/>
            /// changes
            /// </summary>
            private void UpdateHotAction()
            {
                if (m_isInitializing)
                {
                    return;
                }
                // Nothing is written back while the description is null or empty, including a
                // changed action.
                if (m_hotAction != null && (!string.IsNullOrEmpty(Description)))
                {
                    m_hotAction.Update(Description, Action);
                }
            }
        }
    }
}
