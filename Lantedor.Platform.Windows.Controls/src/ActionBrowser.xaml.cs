namespace Lantedor.Platform.Windows.Controls;

using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using Lantedor.Collections;
using Lantedor.Collections.Generic;
using Lantedor.Drawing;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.FeatureManagement;
using Lantedor.Platform.Common;
using Lantedor.Platform.Common.Core.Actions;
using Lantedor.Sentinel.Common.Interfaces.Services;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Actions;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Routables.Actions;
using Lantedor.Synergis.Windows.Data.Actions;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using Lantedor.Workspace;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;
using PlatformUIFeatureFlags = Lantedor.Platform.Common.PlatformUIFeatureFlags;
using Lantedor.Utils;

/// <summary>
/// Represents the control used to browse the available actions (grouped by type).
/// </summary>
public partial class ActionBrowser : UserControl, IDisposable
{
    /// <summary>
    /// Identifies the System.Windows.DependencyProperty for the IsSearchAllowed.
    /// </summary>
    public static readonly DependencyProperty IsSearchAllowedProperty =
        DependencyProperty.Register("IsSearchAllowed", typeof(bool), typeof(ActionBrowser), new PropertyMetadata(true));

    /// <summary>
    /// Identifies the System.Windows.DependencyProperty for the SelectedActionTypeItem.
    /// </summary>
    public static readonly DependencyProperty SelectedActionTypeItemProperty =
        DependencyProperty.Register(nameof(SelectedActionTypeItem), typeof(ActionTypeItem), typeof(ActionBrowser), new PropertyMetadata(null, OnPropertySelectedActionTypeItemChanged));

    private readonly DispatcherTimer m_queryTimer;

    private ActionUsage m_actionUsage;
    private IDatastoreProxy m_proxy;
    private IWorkspace m_workspace;
    private bool m_isRefreshing;
    private bool m_preventRefresh;

    /// <summary>
    /// Initializes a new instance of the <see cref="ActionBrowser"/> class.
    /// </summary>
    public ActionBrowser()
    {
        // Created before InitializeComponent so the ItemsSource binding finds a collection from
        // the start.
        ActionItems = new SortableObservableCollection<ActionTypeItem>();

        InitializeComponent();

        IsSearchFocused = true;

        // Debounce timer for the text search, run on this control's dispatcher at Background
        // priority. The TextChanged handler restarts it, so the filter runs 500 ms after the last
        // keystroke, not on each one.
        m_queryTimer = new DispatcherTimer(TimeSpan.FromMilliseconds(500), DispatcherPriority.Background, OnQueryTimerTick, Dispatcher);
    }

    /// <summary>
    /// Occurs when the selection changes.
    /// </summary>
    public event EventHandler<ActionTypeItem> SelectionChanged;

    /// <summary>
    /// Gets or sets the list of action types that are available for selection.
    /// </summary>
    public SortableObservableCollection<ActionTypeItem> ActionItems { get; set; }

    /// <summary>
    /// Gets the value indicating whether a filter operation is in progress.
    /// </summary>
    public bool IsApplyingFilter { get; private set; }

    /// <summary>
    /// Gets a value indicating whether the control has been disposed of.
    /// </summary>
    private bool IsDisposed { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the search functionality is allowed.
    /// </summary>
    public bool IsSearchAllowed
    {
        get => (bool)GetValue(IsSearchAllowedProperty);
        set => SetValue(IsSearchAllowedProperty, value);
    }

    /// <summary>
    /// Gets or sets a vlaue indicating whether the search text box should be focused.
    /// </summary>
    public bool IsSearchFocused { get; set; }

    /// <summary>
    /// Gets a value indicating whether a text filter is applied.
    /// </summary>
    public bool IsTextFiltered => !string.IsNullOrEmpty(TextFilter);

    /// <summary>
    /// Gets or sets the selected action type.
    /// </summary>
    public ActionTypeItem SelectedActionTypeItem
    {
        get => (ActionTypeItem)GetValue(SelectedActionTypeItemProperty);
        set => SetValue(SelectedActionTypeItemProperty, value);
    }

    /// <summary>
    /// Gets or sets the ActionTypeItem for set threat level action.
    /// </summary>
    public ActionTypeItem SetThreatLevelItem { get; set; }

    /// <summary>
    /// Gets or sets the the text used to filter results.
    /// </summary>
    public string TextFilter { get; set; }

    /// <inheritdoc />
    public void Dispose()
    {
        Dispose(true);
    }

    private static void OnPropertySelectedActionTypeItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d as ActionBrowser is ActionBrowser source)
        {
            source.OnSelectedActionTypeItemChanged();
        }
    }

    /// <summary>
    /// Occurs when the selected action type item changes.
    /// </summary>
    public void OnSelectedActionTypeItemChanged()
    {
        // Remove before adding so repeated selection changes leave at most one Loaded handler
        // attached.
        m_tvActionTypes.Loaded -= OnTreeViewLoaded;
        m_tvActionTypes.Loaded += OnTreeViewLoaded;

        OnSelectionChanged();
    }

    /// <summary>
    /// Occurs when the clear filter button is clicked.
    /// </summary>
    /// <param name="sender">Sender of the event.</param>
    /// <param name="e">Event argumnets.</param>
    private void OnButtonClearFilterClick(object sender, RoutedEventArgs e)
    {
        ClearFilter(true);
    }

    /// <summary>
    /// On button clear value event handler.
    /// </summary>
    /// <param name="sender">The object which raise the event.</param>
    /// <param name="e">The event arguments.</param>
    private void OnButtonClearValue(object sender, RoutedEventArgs e)
    {
        SelectedActionTypeItem = null;
    }

    /// <summary>
    /// Occurs when the text search button is clicked.
    /// </summary>
    /// <param name="sender">Sender of the event.</param>
    /// <param name="e">Event arguments.</param>
    private void OnButtonTextSearchClick(object sender, RoutedEventArgs e)
    {
        ApplyTextFilter(m_tbFilter.Text);
    }

    /// <summary>
    /// Occurs when the key query timer ticks.
    /// </summary>
    /// <param name="sender">Sender of the event.</param>
    /// <param name="e">Event arguments.</param>
    private void OnQueryTimerTick(object sender, EventArgs e)
    {
        // Stop first so that one burst of typing gives exactly one tick and the filter is applied
        // once.
        m_queryTimer.Stop();
        if (!string.IsNullOrWhiteSpace(m_tbFilter.Text))
        {
            ApplyTextFilter(m_tbFilter.Text);
        }
        else
        {
            // Clearing the text box resets the text filter to an empty string so that no text filter is applied.
            ApplyTextFilter(string.Empty);
        }

        // Applying the filter rebuilds ActionItems and with it the tree containers, so the kept
        // selection has to be marked on the new container again.
        SelectActionTypeItem(m_tvActionTypes.ItemContainerGenerator, SelectedActionTypeItem);
    }

    /// <summary>
    /// Occurs when the selected tree view item changes.
    /// </summary>
    /// <param name="sender">Sender of the event.</param>
    /// <param name="e">Event arguments.</param>
    private void OnSelectedActionTypeItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
    {
        // Guards against writing back the value that the property callback has just set, which
        // would re-enter this path.
        if (SelectedActionTypeItem != m_tvActionTypes.SelectedItem)
        {
            SelectedActionTypeItem = (ActionTypeItem)m_tvActionTypes.SelectedItem;
        }
    }

    /// <summary>
    /// Occurs when a key is pressed in the text filter box.
    /// </summary>
    /// <param name="sender">Sender of the event.</param>
    /// <param name="e">Event arguments.</param>
    private void OnTextFilterKeyDown(object sender, KeyEventArgs e)
    {
        switch (e.Key)
        {
            case Key.Return:
                ApplyTextFilter(m_tbFilter.Text);
                SelectActionTypeItem(m_tvActionTypes.ItemContainerGenerator, SelectedActionTypeItem);
                e.Handled = true;
                break;
        }
    }

    /// <summary>
    /// Occurs when the text changes in the text filter box.
    /// </summary>
    /// <param name="sender">Sender of the event.</param>
    /// <param name="e">Event arguments.</param>
    private void OnTextFilterTextChanged(object sender, TextChangedEventArgs e)
    {
        // Only text of 3 or more characters, or empty text, schedules a search. With 1 or 2
        // characters any pending search is cancelled, so "ab" never filters and the last applied
        // filter stays in effect. Return still applies any text at once.
        if (m_tbFilter?.Text?.Length >= 3 || m_tbFilter?.Text?.Length == 0)
        {
            m_queryTimer.Stop();
            m_queryTimer.Start();
        }
        else
        {
            m_queryTimer.Stop();
        }

        UpdateFilterButtons();
    }

    /// <summary>
    /// Occurs when the ItemContainerGenerator of the action type TreeViewItem is changed.
    /// </summary>
    private void OnTreeViewItemReadyForSelection(object sender, EventArgs e)
    {
        // Containers for the items exist only once the status reaches ContainersGenerated. The
        // handler unsubscribes itself so the selection is applied once per pending generation.
        if (sender is ItemContainerGenerator { Status: GeneratorStatus.ContainersGenerated } generator)
        {
            generator.StatusChanged -= OnTreeViewItemReadyForSelection;
            SelectActionTypeItem(generator);
        }
    }

    /// <summary>
    /// Occurs when the action types tree view is loaded.
    /// </summary>
    private void OnTreeViewLoaded(object sender, EventArgs e)
    {
        m_tvActionTypes.Loaded -= OnTreeViewLoaded;
        SelectActionTypeItem();
    }

    /// <summary>
    /// Clears the text filter and optionally refreshes.
    /// </summary>
    public void ClearFilter(bool clearText)
    {
        try
        {
            IsApplyingFilter = true;
            try
            {
                // Any Refresh reached while the text is being cleared returns early. The list is
                // then filled exactly once, at the Refresh call after this block.
                m_preventRefresh = true;
                if (clearText)
                {
                    m_tbFilter.Text = string.Empty;
                    TextFilter = null;
                }
            }
            finally
            {
                m_preventRefresh = false;
            }

            Refresh();
        }
        finally
        {
            IsApplyingFilter = false;
        }
    }

    /// <summary>
    /// Fills the list of actions.
    /// </summary>
    /// <param name="actionUsage">The action usage.</param>
    public void FillActionsList(ActionUsage actionUsage)
    {
        var futureList = new List<ActionTypeItem>();

        // Lower-cased with the current culture and compared with Name.ToLower(). A null TextFilter
        // leaves this null, but IsTextFiltered is then false, so Contains is never called with it.
        var textFilter = TextFilter?.ToLower();

        var refreshSelection = true;

        // Before Initialize, or without an action service, the method returns before touching
        // ActionItems or the selection.
        if (m_workspace == null)
        {
            return;
        }

        IActionService actionService = m_workspace.Services.Get<IActionService>();
        if (actionService == null)
        {
            return;
        }

        try
        {
            m_isRefreshing = true;
            foreach (IActionTypeDescriptor typeDescriptor in actionService.GetActionTypes(actionUsage))
            {
                ActionType actionType = typeDescriptor.ActionType;
                if (!CanAccessActionType(typeDescriptor, m_workspace))
                {
                    continue;
                }

                ActionTypeItem actionItem;

                // Manageable custom action type.
                if (typeDescriptor.ActionType == ActionType.ExternalAction)
                {
                    // A custom action whose descriptor cannot be resolved is left out of the list.
                    // The icon may be null when the file or image is missing.
                    CustomActionTypeDescriptor customActionType = ActionBuilder.GetCustomActionTypeDescriptor(typeDescriptor.CustomActionType);
                    if (customActionType is null)
                    {
                        continue;
                    }

                    Guid iconId = customActionType.GetIconGuid();
                    var icon = m_workspace.Proxy.FileCacheManager.GetFile(iconId)?.GetImage()?.ToBitmapSource();
                    actionItem = new ActionTypeItem(customActionType.Id, customActionType.GetTypeName(CultureInfo.InvariantCulture), icon);
                }
                else
                {
                    actionItem = new ActionTypeItem(typeDescriptor);
                }

                // The action stays listed but is marked inactive while the feature is disabled.
                if (actionType == ActionType.SharpAction && !LicensePlateManagementFeatureFlags.SharpBatchUpdater.Instance.IsSharpBatchUpdaterEnabled)
                {
                    actionItem.IsActive = false;
                }

                // SetThreatLevelItem is only ever assigned, never cleared. It keeps the value from
                // an earlier fill if the type is absent later.
                if (actionType == ActionType.SetThreatLevel)
                {
                    SetThreatLevelItem = actionItem;
                }

                futureList.Add(actionItem);
            }

            futureList = futureList.OrderBy(x => x.Name).ToList();

            // Get current selection.
            ActionTypeItem currentSelection = SelectedActionTypeItem;

            // Silently reset selected item.
            SelectedActionTypeItem = null;

            // Clear and fill the tree view source.
            ActionItems.Clear();

            // Restore selection if current selection is in full list
            foreach (ActionTypeItem actionItem in futureList)
            {
                // Matching is by Name against the full unfiltered list. A selection that the text
                // filter hides is therefore still kept. The loop does not break, so if two items
                // share a name, the later one in sorted order wins.
                if (currentSelection != null && actionItem.Name == currentSelection.Name)
                {
                    SelectedActionTypeItem = actionItem;
                    refreshSelection = false;
                }
            }

            // Filter by text.
            if (IsTextFiltered)
            {
                futureList = futureList.Where(actionItem => actionItem.Name.ToLower().Contains(textFilter)).ToList();
            }

            ActionItems.AddRange(futureList.OrderBy(x => x.Name));
        }
        finally
        {
            m_isRefreshing = false;
        }

        // To fire the item selected.
        if (refreshSelection)
        {
            SelectedActionTypeItem = null;
            OnSelectionChanged();
        }

        if (IsTextFiltered)
        {
            // Forces the tree to build containers for the filtered items now, so a following
            // selection call can find them.
            m_tvActionTypes.UpdateLayout();
        }
    }

    /// <summary>
    /// Initializes this instance using the specified values.
    /// </summary>
    /// <param name="workspace">The workspace.</param>
    /// <param name="actionUsage">The action usage.</param>
    public void Initialize(IWorkspace workspace, ActionUsage actionUsage)
    {
        m_workspace = workspace;
        m_proxy = workspace.Proxy;
        m_actionUsage = actionUsage;

        // Put focus on the search text box.
        if (IsSearchFocused)
        {
            SearchFocus();
        }

        FillActionsList(actionUsage);
    }

    /// <summary>
    /// Reloads this instance.
    /// </summary>
    public void Refresh()
    {
        if (m_preventRefresh)
        {
            return;
        }

        FillActionsList(m_actionUsage);
        UpdateFilterButtons();
    }

    /// <summary>
    /// Puts the focus on the search text box after the view is loaded.
    /// </summary>
    public void SearchFocus()
    {
        if (IsSearchAllowed)
        {
            // Queued at ApplicationIdle so the focus request runs after loading and layout, when
            // the box can take focus.
            Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() => m_tbFilter.Focus()));
        }
    }

    /// <summary>
    /// Applies the text filter and refreshes.
    /// </summary>
    /// <param name="filter">The filter.</param>
    private void ApplyTextFilter(string filter)
    {
        try
        {
            IsApplyingFilter = true;
            TextFilter = filter;
            Refresh();
        }
        finally
        {
            IsApplyingFilter = false;
        }
    }

    private void Dispose(bool disposing)
    {
        // Calling Dispose more than once does nothing after the first call.
        if (IsDisposed)
        {
            return;
        }

        if (disposing)
        {
            // Free a managed object.
            m_tvActionTypes.Loaded -= OnTreeViewLoaded;
            if (!IsDisposed)
            {
                IsDisposed = true;
            }
        }
    }

    /// <summary>
    /// Determines whether the action type is enabled in features flags.
    /// </summary>
    /// <param name="actionType">Type of the action.</param>
    private static bool IsActionFeatureFlagsEnabled(ActionType actionType)
    {
        var usedPrivileges = actionType.GetRequiredPrivileges().SelectMany(privilegeAccess => privilegeAccess.RequiredPrivileges).ToList();
        // An action with no required privileges counts as enabled. Otherwise one privilege whose
        // feature flags are all enabled is enough. Example: privileges A (flags on) and B (one
        // flag off) give true.
        return usedPrivileges.Count == 0 || usedPrivileges.Any(IsPrivilegeFeatureFlagsEnabled);
    }

    private static bool IsPrivilegeFeatureFlagsEnabled(Privilege privilege)
    {
        Dictionary<Privilege, AssociatedFeatureFlagAttribute[]> privilegesFeatureFlags = Privilege.GetPrivilegesFeatureFlags();

        // A privilege with no entry, or with an empty flag array, counts as enabled.
        if (privilegesFeatureFlags.ContainsKey(privilege))
        {
            AssociatedFeatureFlagAttribute[] featureFlags = privilegesFeatureFlags[privilege];

            if (featureFlags.Any())
            {
                return featureFlags.All(flag => FeatureAvailabilityManager.Instance.IsFeatureFlagEnabled(flag));
            }
        }

        return true;
    }

    /// <summary>
    /// Select ActionTypeItem helper.
    /// </summary>
    private void SelectActionTypeItem()
    {
        SelectActionTypeItem(m_tvActionTypes.ItemContainerGenerator);
    }

    private void SelectActionTypeItem(ItemContainerGenerator itemContainerGenerator, ActionTypeItem item)
    {
        if (itemContainerGenerator.ContainerFromItem(item) is TreeViewItem treeViewItem)
        {
            treeViewItem.IsSelected = true;
            treeViewItem.BringIntoView();
        }
    }

    /// <summary>
    /// Select ActionTypeItem helper.
    /// </summary>
    /// <param name="itemContainerGenerator"><see cref="ItemContainerGenerator"/> with items to select.</param>
    private void SelectActionTypeItem(ItemContainerGenerator itemContainerGenerator)
    {
        if (SelectedActionTypeItem != null)
        {
            SelectActionTypeItem(itemContainerGenerator, SelectedActionTypeItem);
        }
        else
        {
            foreach (var item in m_tvActionTypes.ItemContainerGenerator.Items)
            {
                if (itemContainerGenerator.ContainerFromItem(item) is TreeViewItem generatorItem)
                {
                    generatorItem.IsSelected = false;
                }
            }
        }

        // If the containers are not built yet, ContainerFromItem above found nothing. The
        // selection is retried when the generator reports that its containers are ready.
        if (m_tvActionTypes.ItemContainerGenerator.Status != GeneratorStatus.ContainersGenerated)
        {
            m_tvActionTypes.ItemContainerGenerator.StatusChanged += OnTreeViewItemReadyForSelection;
        }
    }

    /// <summary>
    /// Determines whether the action type can be accessed by the specified workspace.
    /// </summary>
    /// <param name="actionType">Type of the action.</param>
    /// <param name="workspace">The workspace.</param>
    public static bool CanAccessActionType(Guid actionType, IWorkspace workspace)
    {
        // A custom action Guid builds an item with no name and no icon. Only its id takes part in
        // the checks below.
        ActionTypeItem actionTypeItem = actionType.IsCustomAction()
            ? new ActionTypeItem(actionType, null, null)
            : new ActionTypeItem(actionType.ConvertToActionType());
        return CanAccessActionType(actionTypeItem, workspace);
    }

    /// <summary>
    /// Determines whether the action type can be accessed by the specified workspace.
    /// </summary>
    /// <param name="actionItem">The action item.</param>
    /// <param name="workspace">The workspace.</param>
    public static bool CanAccessActionType(IActionTypeDescriptor actionItem, IWorkspace workspace)
    {
        ActionType actionType = actionItem.ActionType;
        IDatastoreProxy proxy = workspace.Proxy;
        // The checks run from display rights, to access levels, to privileges, to feature
        // availability. The first one that fails denies access.
        if (!proxy.SecurityManager.IsActionDisplayed(actionType))
        {
            return false;
        }

        if (!proxy.SecurityManager.AreAccessLevelsOnLoggedOnUserSufficient(actionType))
        {
            return false;
        }

        if (!workspace.Privileges.HasPrivilege(actionType))
        {
            return false;
        }

        if (!FeatureAvailabilityManager.Instance.IsAvailable(actionType) || !IsActionFeatureFlagsEnabled(actionType))
        {
            return false;
        }

        switch (actionType)
        {
            // Each guarded case falls through to return false only when its condition holds.
            // Otherwise the switch reaches default and returns true.
            case ActionType.ChangeTileContext when !workspace.Privileges.HasPrivilege(Privilege.ChangeTileContext):
            case ActionType.NavigateToCameraInSecurityDesk when !workspace.Privileges.HasPrivilege(Privilege.DisplayEntityInSecurityDesk) || !workspace.Privileges.HasPrivilege(Privilege.AllowVideo):
            // The extra privilege is required only while supervised exports are enabled in the
            // report feature flags.
            case ActionType.ExportReport or ActionType.PrintReport when proxy.FeatureFlagManager.GetCategory<PlatformUIFeatureFlags.ReportFlags>().SupervisedExports && !workspace.Privileges.HasPrivilege(Privilege.SingleUserPrintAndExportReports):
                return false;
            case ActionType.ExternalAction:
                CustomActionTypeDescriptor customActionType = proxy.EntityManager.SystemConfiguration?.GetCustomActionTypeDescriptor(actionItem.CustomActionType);
                if (customActionType != null)
                {
                    customActionType.GetPrivilege(out Privilege customPrivilege);
                    // Privilege.None means the custom action needs no extra privilege. A
                    // descriptor that cannot be found also allows access.
                    if (customPrivilege != Privilege.None && !workspace.Privileges.HasPrivilege(customPrivilege))
                    {
                        return false;
                    }
                }

                return true;
            default:
                return true;
        }
    }

    /// <summary>
    /// Occurs when the selection changes.
    /// </summary>
    private void OnSelectionChanged()
    {
        // Fills change the selection several times. Events are suppressed until the final state is
        // known.
        if (m_isRefreshing)
        {
            return;
        }

        SelectionChanged?.Invoke(this, SelectedActionTypeItem);
    }

    /// <summary>
    /// Enable/Disable filter buttons.
    /// </summary>
    private void UpdateFilterButtons()
    {
        // The search button shows while the typed text differs from the applied filter. A null
        // filter with an empty box counts as equal, so the button stays hidden.
        bool isSearchButtonVisible = m_tbFilter.Text != TextFilter;
        if (string.IsNullOrEmpty(m_tbFilter.Text) && string.IsNullOrEmpty(TextFilter))
        {
            isSearchButtonVisible = false;
        }

        m_btnTextSearch.Visibility = isSearchButtonVisible ? Visibility.Visible : Visibility.Hidden;
        // The clear button shows only when a filter is applied and matches the box text. The two
        // buttons are never visible together.
        m_btnClearTextSearch.Visibility = IsTextFiltered && isSearchButtonVisible == false ? Visibility.Visible : Visibility.Hidden;
    }
}
