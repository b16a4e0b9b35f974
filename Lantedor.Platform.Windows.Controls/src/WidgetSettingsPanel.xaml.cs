/*
 * Keeps the settings panel in step with the dashboard's widget selection. Initialize stores the
 * DashboardPanel and subscribes to its selection collection, its selection flag and its settings
 * events; Dispose removes those handlers and disposes the logger, so Initialize has to run first.
 * When exactly one widget is selected, the panel shows that widget's general settings and its own
 * options view. With several widgets selected, the content is cleared but the panel stays visible.
 */
using System;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Diagnostics.Logging;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Common.Interfaces.Dashboard;

namespace Lantedor.Platform.Windows.Controls;

/// <summary>
/// Interaction logic for WidgetSettingsPanel.xaml
/// </summary>
public partial class WidgetSettingsPanel : UserControl, IDisposable
{
    /// <summary>
    /// Widget Dependency Property
    /// </summary>
    public static readonly DependencyProperty WidgetProperty =
        DependencyProperty.Register("Widget", typeof(IWidget), typeof(WidgetSettingsPanel));

    /// <summary>
    /// Set only by Initialize. Dispose and every handler read it, so any of them running before
    /// Initialize would dereference null.
    /// </summary>
    private DashboardPanel m_dashboard;

    private ILogger Logger { get; }

    #region Properties
    /// <summary>
    /// IWidget
    /// </summary>
    public IWidget Widget
    {
        get => (IWidget)GetValue(WidgetProperty);
        set => SetValue(WidgetProperty, value);
    }
    #endregion

    #region Constructor
    /// <summary>
    /// Initializes WidgetSettingsPanel.
    /// </summary>
    public WidgetSettingsPanel()
    {
        InitializeComponent();
        // The panel starts hidden. OnIsSelectedChanged later switches it between Visible and
        // Collapsed.
        Visibility = Visibility.Hidden;
        // Lets the XAML bindings resolve against this control's own properties, such as Widget.
        DataContext = this;
        Logger = GlobalLogManager.CreateInstanceLogger(this);
    }
    #endregion

    /// <summary>
    /// Disposes all the event handlers linked to m_dashboard.
    /// </summary>
    public void Dispose()
    {
        m_dashboard.SelectedWidgets.CollectionChanged -= OnSelectedWidgetChanged;
        m_dashboard.IsWidgetSelectedChanged -= OnIsSelectedChanged;
        m_dashboard.SettingsChanged -= DashboardOnSettingsChanged;
        Logger.Dispose();
    }

    /// <summary>
    /// Assigns dashboard to local variable sets events.
    /// </summary>
    /// <param name="workspace">Workspace.</param>
    /// <param name="dashboard">Dashboard.</param>
    [SuppressMessage("Usage", "VSTHRD110:Observe result of async calls", Justification = "View should execute async to unblock UI")]
    public void Initialize(IWorkspace workspace, DashboardPanel dashboard)
    {
        m_dashboard = dashboard;
        m_dashboard.SelectedWidgets.CollectionChanged += OnSelectedWidgetChanged;
        m_dashboard.IsWidgetSelectedChanged += OnIsSelectedChanged;
        m_dashboard.SettingsChanged += DashboardOnSettingsChanged;
    }

    /// <summary>
    /// Copies the dashboard-wide refresh settings into the general settings view whenever the
    /// dashboard reports a settings change.
    /// </summary>
    private void DashboardOnSettingsChanged(object sender, EventArgs eventArgs)
    {
        m_widgetGeneralSettings.UpdateGlobalDashboardRefresh(m_dashboard.RefreshAutomatically,
            m_dashboard.RefreshIntervalInSec);
    }

    private void OnSelectedWidgetChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        //ignore changes if the user is dragging widgets, this is to avoid a bug with multi-sel
        if (m_dashboard.IsDragging && m_dashboard.SelectedWidgets.Count == 0)
        {
            // While a drag leaves the selection empty for a moment, the current content and
            // visibility are kept as they are.
            return;
        }

        // For example, with two widgets selected the count is 2, so Widget becomes null and the
        // specific settings content is cleared.
        var widget = m_dashboard.SelectedWidgets.Count == 1 ? m_dashboard.SelectedWidgets.FirstOrDefault() : null;

        Widget = widget;
        m_widgetGeneralSettings.WidgetData = widget;
        // Re-applied here so a newly shown widget sees the current dashboard refresh values.
        m_widgetGeneralSettings.UpdateGlobalDashboardRefresh(m_dashboard.RefreshAutomatically, m_dashboard.RefreshIntervalInSec);
        m_widgetSpecificSettings.Content = Widget?.OptionsView;
        if (Widget != null)
        {
            // Turning off IsEnabled blocks input in the settings area when the widget's privilege
            // is not granted.
            ScrollViewer.IsEnabled = Widget.IsPrivilegeGranted;
        }

        OnIsSelectedChanged(sender, e);
    }

    private void OnIsSelectedChanged(object sender, EventArgs e)
    {
        if (m_dashboard.IsDragging && m_dashboard.SelectedWidgets.Count == 0)
        {
            return;
        }

        // A count of zero collapses the panel. Any count of one or more shows it, even a
        // multi-selection with no content.
        Visibility = m_dashboard.SelectedWidgets.Count >= 1 ? Visibility.Visible : Visibility.Collapsed;
    }

    private void OnBackClick(object sender, EventArgs e)
    {
        m_dashboard.ManualActionExecuted();
        m_dashboard.ClearSelection();
    }
}
