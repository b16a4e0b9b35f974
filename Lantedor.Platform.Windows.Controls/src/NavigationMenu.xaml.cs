using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Diagnostics.Logging;
using Lantedor.Epsilon.Common.Interfaces.Tasks;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Common.Interfaces.Dashboard;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Threading.Tasks;
using Lantedor.Workspace;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;

namespace Lantedor.Platform.Windows.Controls;

/// <summary>
/// Interaction logic for NavigationMenu.xaml
/// </summary>
public partial class NavigationMenu : UserControl, IWorkspaceExtension
{
    /// <summary>
    /// Modify dashboard privilege granted
    /// </summary>
    public static readonly DependencyProperty ModifyDashboardPrivilegeGrantedProperty =
        DependencyProperty.Register("ModifyDashboardPrivilegeGranted", typeof(bool), typeof(NavigationMenu));

    private IWorkspace m_workspace;

    /// <summary>
    /// Both dashboard task types map to a list holding only Guid.Empty, which is handed unchanged
    /// to the browser on every initialization.
    /// </summary>
    private readonly IDictionary<Guid, List<Guid>> _taskTypes 
        = new Dictionary<Guid, List<Guid>> {
            { TaskGuids.Dashboard, [Guid.Empty] }, 
            { TaskGuids.HealthMonitoringDashboard, [ Guid.Empty] }
        };

    #region Events
    /// <summary>
    /// Invoked when a dashboard task item is selected
    /// </summary>
    public event EventHandler<DashboardEventArgs> DashboardSelected;
    #endregion

    #region Properties
    /// <summary>
    /// Gets or sets the status to modify dashboard Privilege
    /// </summary>
    public bool ModifyDashboardPrivilegeGranted
    {
        get => (bool) GetValue(ModifyDashboardPrivilegeGrantedProperty);
        set => SetValue(ModifyDashboardPrivilegeGrantedProperty, value);
    }

    #endregion

    #region Constructor
    /// <summary>
    /// Constructor
    /// </summary>
    public NavigationMenu()
    {
        InitializeComponent();
    }
    #endregion

    /// <summary>
    /// Raise DashboardSelected event.
    /// </summary>
    /// <param name="dashboardId">Dashboard id.</param>
    private void SelectDashboard(Guid dashboardId)
    {
        DashboardSelected?.Invoke(this, new DashboardEventArgs(dashboardId));
    }

    /// <summary>
    /// Refresh the control.
    /// </summary>
    public Task RefreshAsync()
    {
        return m_dashboardBrowser.RefreshAllTasksAsync();
    }

    /// <summary>
    /// Initializes this workspace extension with the specified workspace object.
    /// </summary>
    [SuppressMessage("Asynchronous Usage", "VSTHRD110:Observe result of async calls", Justification = "Frre and forget method")]
    [SuppressMessage("Usage", "CA2012:Use ValueTasks correctly", Justification = "Does not apply to this code base")]
    public void Initialize(Lantedor.Workspace.IWorkspace workspace)
    {
        m_workspace = (IWorkspace)workspace;
        // The privilege is read once here; a later change in workspace privileges is not reflected
        // until Initialize runs again.
        ModifyDashboardPrivilegeGranted = m_workspace.Privileges.HasPrivilege(Privilege.ModifyDashboards);
        // Not awaited, so the browser may still be empty when this method returns and any failure
        // surfaces only through FireAndForget.
        m_dashboardBrowser.InitializeAsync(m_workspace, _taskTypes).FireAndForget();
    }

    /// <summary>
    /// Asynchronously initializes the browser control
    /// </summary>
    /// <param name="workspace">The workspace</param>
    /// <param name="page">The dashboard page.</param>
    public Task InitializeAsync(Lantedor.Workspace.IWorkspace workspace, IDashboardPage page)
    {
        m_workspace = (IWorkspace)workspace;
        // Unlike Initialize, the page must also grant task modification, so both checks have to
        // pass for the flag to be true.
        ModifyDashboardPrivilegeGranted = m_workspace.Privileges.HasPrivilege(Privilege.ModifyDashboards) && page.ModifyTaskPrivilegeGranted;
        // Returned rather than fired, so callers can await the browser being populated.
        return m_dashboardBrowser.InitializeAsync(m_workspace, _taskTypes);
    }

    /// <summary>
    /// Highlights the specified dashboard in the list and change the action panel accordingly.
    /// </summary>
    /// <param name="dashboardId">The dashboard GUID.</param>
    public void HighlightDashboard(Guid dashboardId)
    {
        m_dashboardBrowser.SelectDashboard(dashboardId);
    }

    /// <summary>
    /// Open the selector dialog box to create a new dashboard
    /// </summary>
    private void OnNewDashboardButtonClicked(object sender, RoutedEventArgs e)
    {
        // The dialog is disposed when this handler returns, which is safe because ShowDialog
        // blocks until it closes.
        using var newDashboardDlg = new DashboardSelectorDlg
        {
            CreationModeOnly = true
        };
        // Initialize must run before ShowDialog so the dialog has a workspace; m_workspace is null
        // if neither initializer has run yet.
        newDashboardDlg.Initialize(m_workspace);
        newDashboardDlg.ShowDialog();
    }

    /// <summary>
    /// Occurs when a new task is selected
    /// </summary>
    private void OnDashboardSelectionChanged(object sender, EventArgs e)
    {
        // Only dashboard items raise DashboardSelected; other item types are ignored.
        // SelectedTreeViewItem is dereferenced without a null check.
        if (m_dashboardBrowser.SelectedTreeViewItem.HomeItemType == Platform.Interfaces.Home.HomeItemType.Dashboard)
        {
            SelectDashboard(m_dashboardBrowser.SelectedTreeViewItem.Id);
        }
    }
}
