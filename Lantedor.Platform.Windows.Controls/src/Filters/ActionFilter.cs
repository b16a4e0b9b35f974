/*
 * Builds a checkable list of the action types the current user may pick, and keeps an
 * ActionCriteria value in step with the checked items. Initialize loads the list from the
 * workspace's action service, keeping only types that pass the access, privilege, display and
 * feature checks, then sorts them by name. Each item added to the backing collection gets a
 * PropertyChanged handler, so checking or unchecking an item adds it to or removes it from the
 * criteria's SelectedActions and then revalidates the filter. The filter is valid only when at
 * least one action is selected, and a warning is shown when it is applied while invalid. Reset
 * unchecks every item and replaces the criteria, and Dispose detaches the handlers.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Collections;
using Lantedor.Collections.Generic;
using Lantedor.Platform.Windows.Data.Helpers;
using Lantedor.Sentinel.Common.Interfaces.Services;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Actions;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Routables.Actions;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using Lantedor.Workspace;

namespace Lantedor.Platform.Windows.Controls.Filters
{
    /// <summary>
    /// Filters that shows a browser to select multiple actions from the available actions.
    /// </summary>
    public partial class ActionFilter : FilterBase
    {
        #region Fields

        /// <summary>
        /// Backing store exposed read-only through AvailableActions; its CollectionChanged handler
        /// is what attaches a selection handler to each item.
        /// </summary>
        private readonly SortableObservableCollection<ActionFilterItem> m_availableActions;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets the list of all available action types.
        /// </summary>
        public ReadOnlyObservableCollection<ActionFilterItem> AvailableActions { get; set; }

        #endregion Properties

        #region Construction

        /// <summary>
        /// Constructor.
        /// </summary>
        public ActionFilter()
        {
            m_availableActions = new SortableObservableCollection<ActionFilterItem>();
            AvailableActions = new ReadOnlyObservableCollection<ActionFilterItem>(m_availableActions);
            Value = new ActionCriteria();

            InitializeComponent();
            // Subscribed after the collection is created and while it is still empty, so items
            // added later by FillActionsList get their PropertyChanged handler.
            m_availableActions.CollectionChanged += OnCollectionItems_CollectionChanged;
        }

        /// <summary>
        /// Event used to subscribe to collection items changed
        /// </summary>
        /// <param name="sender">This control.</param>
        /// <param name="e">Collection event.</param>
        private void OnCollectionItems_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Remove notifications change item subscriptions; any other collection
            // action is ignored here.
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    {
                        foreach (ActionFilterItem actionItem in e.NewItems)
                        {
                            actionItem.PropertyChanged += OnItemIsSelectedChanged;
                        }
                        break;
                    }
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    {
                        UnsubscribeItems(e.OldItems);
                        break;
                    }
            }
        }

        private void OnItemIsSelectedChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes to any item property other than IsChecked do not affect the selection.
            if (e.PropertyName != nameof(ActionFilterItem.IsChecked))
            {
                return;
            }
            if (sender is ActionFilterItem actionFilterItem)
            {
                RefreshValue(actionFilterItem);
            }
        }

        #endregion Construction

        #region Public

        /// <summary>
        /// Initializes the filter from the current workspace.
        /// </summary>
        /// <param name="workspace">The browser's container</param>
        public override void Initialize(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace)
        {
            base.Initialize(workspace);

            FillActionsList();
        }

        /// <summary>
        /// Resets a filter to its original state.
        /// </summary>
        public override void Reset()
        {
            // Each IsChecked change fires OnItemIsSelectedChanged, which removes the item from the
            // current criteria before that criteria is replaced below.
            foreach (ActionFilterItem item in m_availableActions)
            {
                item.IsChecked = false;
            }
            // The new criteria has a null SelectedActions, so SelectedActionsGuids yields an empty
            // list until an item is checked.
            Value = new ActionCriteria();
        }

        #endregion Public

        #region Private

        /// <summary>
        /// Dispose of the control's resources.
        /// </summary>
        /// <param name="disposing">True if disposing, false if finalizing.</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                // The collection handler is detached first, and then the handler on every item
                // still in the list.
                m_availableActions.CollectionChanged -= OnCollectionItems_CollectionChanged;
                UnsubscribeItems(m_availableActions);
            }
        }

        /// <summary>
        /// Update the Value property from the GUI.
        /// </summary>
        protected override void RefreshValue()
        {
            base.RefreshValue();
            // Full recompute that rebuilds SelectedActions from every checked item in list order
            // and replaces the previous list object.
            var selectedActions = m_availableActions.Where(item => item.IsChecked).ToList();
            if (Value is ActionCriteria criteria)
            {
                criteria.SelectedActions = selectedActions;
            }
            ValidateState();
        }

        /// <summary>
        /// Incremental update for one toggled item. For example, checking A while SelectedActions
        /// is null creates the list and adds A, so Count is 1 and the state is valid; unchecking A
        /// removes it, Count drops to 0 and the state becomes invalid.
        /// </summary>
        protected void RefreshValue(ActionFilterItem item)
        {
            base.RefreshValue();
            if (Value is ActionCriteria criteria)
            {
                if (criteria.SelectedActions == null)
                {
                    criteria.SelectedActions = new List<ActionFilterItem>();
                }
                // The Contains guard keeps an item from being added twice if IsChecked is reported
                // again while already selected.
                if (item.IsChecked && !criteria.SelectedActions.Contains(item))
                {
                    criteria.SelectedActions.Add(item);
                }
                else if (!item.IsChecked)
                {
                    // Removing an item that is not in the list returns false and leaves the list
                    // unchanged.
                    criteria.SelectedActions.Remove(item);
                }
            }
            ValidateState();
        }

        protected override void UpdateWarnings()
        {
            // The list is cleared first so repeated validations never stack duplicate warnings.
            Warnings.Clear();
            // The warning appears only while the filter is applied; an unapplied filter with no
            // selection shows nothing.
            if (IsApplied && !IsStateValid)
            {
                Warnings.Add(new Warning(Title, TLanguage.GetString(Lantedor.Sentinel.Resources.Language.NoActionTypesSelected)));
            }
        }

        protected override void ValidateState()
        {
            if (Value is ActionCriteria actionCriteria)
            {
                // A null list and an empty list both make the state invalid.
                IsStateValid = actionCriteria.SelectedActions != null && actionCriteria.SelectedActions.Count > 0;
                UpdateWarnings();
            }
        }

        /// <summary>
        /// Fill the actions types list.
        /// </summary>
        private void FillActionsList()
        {
            // The list is cleared before the early returns, so a missing workspace or action
            // service leaves it empty.
            m_availableActions.Clear();

            if (Workspace == null)
            {
                return;
            }

            // The explicit cast throws InvalidCastException if the workspace does not implement
            // this IWorkspace interface.
            IActionService actionService = ((IWorkspace)Workspace).Services.Get<IActionService>();
            if (actionService == null)
            {
                return;
            }

            m_availableActions.AddRange(GetActionTypeItems(actionService));
            // Items are sorted ascending by Name, and the full RefreshValue builds SelectedActions
            // in this same order.
            m_availableActions.Sort<string>(item => item.Name, ListSortDirection.Ascending);
        }

        /// <summary>
        /// Gets the available action types.
        /// </summary>
        /// <returns>Returns a collection of ActionFilterItem.</returns>
        private SortableObservableCollection<ActionFilterItem> GetActionTypeItems(IActionService actionService)
        {
            var actionsList = new SortableObservableCollection<ActionFilterItem>();
            // Only action types offered for ActionUsage.CreateNew are considered.
            foreach (IActionTypeDescriptor actionDescriptor in actionService.GetActionTypes(ActionUsage.CreateNew))
            {
                // Types the workspace cannot access are skipped before any privilege checks are
                // made.
                if (!ActionBrowser.CanAccessActionType(actionDescriptor, Workspace))
                {
                    continue;
                }

                ActionType actionType = actionDescriptor.ActionType;
                bool hasPrivilege = Workspace.Privileges.HasPrivilege(actionType);
                bool displayAction = Proxy.SecurityManager.IsActionDisplayed(actionType);

                // An item is listed only when the privilege, display and feature checks all pass.
                if (hasPrivilege && displayAction && FeatureAvailabilityManager.Instance.IsAvailable(actionType))
                {
                    ActionFilterItem actionFilterItem;
                    // For a custom action, the item takes its icon from the file cache and its
                    // name in the invariant culture. If no custom descriptor is found, it falls
                    // back to the same constructor used for built-in types.
                    if (actionDescriptor.ActionType == ActionType.GeneralCustomAction)
                    {
                        var customActionTypeDescriptor = ActionBuilder.GetCustomActionTypeDescriptor(actionDescriptor.CustomActionType);
                        if (customActionTypeDescriptor != null)
                        {
                            var fileId = customActionTypeDescriptor.GetIconGuid();
                            var fileCacheInfo = Proxy.FileCacheManager.GetFile(fileId);
                            // The icon is null when the file cache returns no entry for the icon's
                            // id.
                            var icon = fileCacheInfo?.GetImageSource();
                            actionFilterItem = new ActionFilterItem(icon, customActionTypeDescriptor.GetTypeName(System.Globalization.CultureInfo.InvariantCulture), actionDescriptor.ActionType, actionDescriptor.CustomActionType);
                        }
                        else
                        {
                            actionFilterItem = new ActionFilterItem(actionDescriptor);
                        }
                    }
                    else
                    {
                        actionFilterItem = new ActionFilterItem(actionDescriptor);
                    }
                    actionsList.Add(actionFilterItem);
                }
            }

            return actionsList;
        }

        private void UnsubscribeItems(System.Collections.IList items)
        {
            // Each entry is cast to ActionFilterItem, so any entry of another type would throw
            // InvalidCastException. Both Remove notifications and Dispose call this method.
            foreach (ActionFilterItem item in items)
            {
                item.PropertyChanged -= OnItemIsSelectedChanged;
            }
        }

        #endregion Private
    }
}
