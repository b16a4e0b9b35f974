/*
 * Frames one dashboard widget: it hosts the widget's view, exposes its name and selection state as
 * dependency properties, decides which context-menu actions stay visible, and forwards menu clicks
 * to the owning DashboardPanel. Initialize must run before any menu handler fires, because it
 * stores the workspace and dashboard that the privilege check and every click handler use. The
 * mouse-down handlers on the frame's header and edges only record a DragStrategy value. The
 * container never moves or resizes anything itself; other code can read that value through the
 * property.
 */
using Lantedor.Platform.Windows.Controls.Dashboard;
using Lantedor.Sentinel.Common.Interfaces.Dashboard;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Workspace.Monitors;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Lantedor.Platform.Windows.Controls
{
    using ActionType = Lantedor.Platform.Windows.Controls.Dashboard.ActionType;

    /// <summary>
    /// Provides a WidgetContainer that can handle the behavior of an IWidget in a Dashboard.
    /// </summary>
    public partial class WidgetContainer : UserControl
    {
        /// <summary>
        /// Set by Initialize and read by ValidatePrivileges, so it must be assigned before that
        /// call.
        /// </summary>
        private Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace m_workspace;

        #region DependencyProperties

        /// <summary>
        /// Gets or sets the Name of the Widget.
        /// </summary>
        public string WidgetName
        {
            get { return (string)GetValue(WidgetNameProperty); }
            set { SetValue(WidgetNameProperty, value); }
        }
        /// <summary>
        /// The widget's name property
        /// </summary>
        public static readonly DependencyProperty WidgetNameProperty =
            DependencyProperty.Register(nameof(WidgetName), typeof(string), typeof(WidgetContainer));

        /// <summary>
        /// Gets or sets whether the text is being edited or not.
        /// </summary>
        public bool IsTextBoxEnabled
        {
            get { return (bool)GetValue(IsTextBoxEnabledProperty); }
            set { SetValue(IsTextBoxEnabledProperty, value); }
        }

        /// <summary>
        /// The text box active property
        /// </summary>
        public static readonly DependencyProperty IsTextBoxEnabledProperty =
            DependencyProperty.Register(nameof(IsTextBoxEnabled), typeof(bool), typeof(WidgetContainer));

        /// <summary>
        /// Gets or sets the dashboard to which this widget belongs
        /// </summary>
        public DashboardPanel Dashboard
        {
            get { return (DashboardPanel)GetValue(DashboardProperty); }
            set { SetValue(DashboardProperty, value); }
        }

        /// <summary>
        /// The dashboard panel property
        /// </summary>
        public static readonly DependencyProperty DashboardProperty =
            DependencyProperty.Register(nameof(Dashboard), typeof(DashboardPanel), typeof(WidgetContainer));

        /// <summary>
        /// Gets or sets whether the widget is selected
        /// </summary>
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        /// <summary>
        /// The is selected property
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register(nameof(IsSelected), typeof(bool), typeof(WidgetContainer));

        /// <summary>
        /// True only when the workspace holds ModifyDashboards and the dashboard grants its
        /// modify-task privilege. It is computed once in Initialize, and when false
        /// UpdateActionsVisibility hides the configure and delete items.
        /// </summary>
        public bool ModifyPrivilegeGranted
        {
            get { return (bool)GetValue(ModifyPrivilegeGrantedProperty); }
            set { SetValue(ModifyPrivilegeGrantedProperty, value); }
        }

        private static readonly DependencyProperty ModifyPrivilegeGrantedProperty =
            DependencyProperty.Register(nameof(ModifyPrivilegeGranted), typeof(bool), typeof(WidgetContainer));

        /// <summary>
        /// Gets or sets the data of the widget
        /// </summary>
        public IWidget WidgetData
        {
            get { return (IWidget)GetValue(WidgetDataProperty); }
            set { SetValue(WidgetDataProperty, value); }
        }

        private static readonly DependencyProperty WidgetDataProperty =
            DependencyProperty.Register(nameof(WidgetData), typeof(IWidget), typeof(WidgetContainer));

        /// <summary>
        /// Gets the Widget ID
        /// </summary>
        public Guid WidgetId
        {
            // Returns Guid.Empty until WidgetData is assigned, so callers comparing ids get a
            // defined value before Initialize.
            get { return WidgetData?.Id ?? Guid.Empty; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="WidgetContainer"/> class.
        /// </summary>
        public WidgetContainer()
            : base()
        {
            // The control is its own data context, so bindings created by InitializeComponent can
            // read its dependency properties such as WidgetName and IsSelected.
            DataContext = this;
            InitializeComponent();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Initialize widget from outside
        /// </summary>
        public void Initialize(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace, DashboardPanel dashboard, UIElement view, IWidget widget)
        {
            // Both fields are stored before ValidatePrivileges, which reads the workspace
            // privileges and Dashboard.ModifyTaskPrivilegeGranted.
            m_workspace = workspace;
            Dashboard = dashboard;

            ValidatePrivileges();

            // The widget must be non-null, since IsPublic here and IsLoaded below are read on it
            // directly. For public widgets, setting the host's DataContext to null stops the view
            // from inheriting this container as its data context.
            if (widget.IsPublic)
            {
                m_widgetHost.DataContext = null;
            }

            // A null view leaves the host's current content in place.
            if (view != null)
            {
                m_widgetHost.Content = view;
            }

            // Name and selection are copied from the widget once, here; this method does not track
            // later changes to them.
            WidgetData = widget;
            if (WidgetData != null)
            {
                WidgetName = WidgetData.WidgetName;
                IsSelected = WidgetData.IsSelected;
            }

            // This call must follow both ValidatePrivileges and the WidgetData assignment, because
            // it reads ModifyPrivilegeGranted and the widget's flags.
            UpdateActionsVisibility();
            widget.IsLoaded = true;

            // The header follows the current culture's flow direction, so right-to-left languages
            // mirror it.
            m_headerGrid.FlowDirection = TLanguage.CultureFlowDirection;
        }

        public void Blink()
        {
            // If the resource is missing or is not a Storyboard, Blink does nothing.
            var storyboard = Resources["BlinkStoryboard"] as Storyboard;
            if (storyboard != null)
            {
                storyboard.Begin();
            }
        }

        public void OnActivated(IMonitor monitor)
        {
            // Activation reaches only hosted views that implement IActivatableWidget; other views
            // are skipped silently.
            var activatable = m_widgetHost.Content as IActivatableWidget;
            activatable?.OnActivated(monitor);
        }

        /// <summary>
        /// This method only collapses menu items and never makes them visible again.
        /// </summary>
        private void UpdateActionsVisibility()
        {
            if (WidgetData != null)
            {
                // Both refresh items are hidden when the widget cannot refresh or its own
                // privilege is not granted.
                if (WidgetData.IsRefreshable == false || WidgetData.IsPrivilegeGranted == false)
                {
                    m_refreshMenuItem.Visibility = Visibility.Collapsed;
                    m_refreshMenuItem2.Visibility = Visibility.Collapsed;
                }
            }

            if (ModifyPrivilegeGranted == false)
            {
                m_configureMenuItem.Visibility = Visibility.Collapsed;
                m_deleteMenuItem.Visibility = Visibility.Collapsed;
            }

            // The whole menu is hidden only when both the configure item and the first refresh
            // item are collapsed. For example, with ModifyPrivilegeGranted false and IsRefreshable
            // false the menu disappears, but with IsRefreshable true it stays and shows refresh.
            if (m_configureMenuItem.Visibility == Visibility.Collapsed &&
                m_refreshMenuItem.Visibility == Visibility.Collapsed)
            {
                LiveContextMenu.Visibility = Visibility.Collapsed;
            }
        }

        private void ValidatePrivileges()
        {
            ModifyPrivilegeGranted = m_workspace.Privileges.HasPrivilege(Privilege.ModifyDashboards) &&
                                        Dashboard.ModifyTaskPrivilegeGranted;
        }

        private void OnConfigureClick(object sender, RoutedEventArgs e)
        {
            // Selects this widget on the dashboard first, then switches the dashboard to edit
            // mode.
            Dashboard.TrySelectWidget(WidgetData, false, false);
            Dashboard.IsEditMode = true;
        }

        private void OnRefreshClick(object sender, RoutedEventArgs e)
        {
            Dashboard.RefreshWidget(WidgetData, true);
        }

        private void OnDeleteClick(object sender, RoutedEventArgs e)
        {
            // Clears the dashboard's drag flag, then records a Remove history item for undo before
            // the widget is removed.
            Dashboard.IsDragging = false;
            Dashboard.PushUndo(new HistoryItem(WidgetData, ActionType.Remove), true);
            Dashboard.RemoveWidget(WidgetData, false, true);
        }

        private void OnCutClick(object sender, RoutedEventArgs e)
        {
            Dashboard.IsDragging = false;
            Dashboard.Cut();
        }

        private void OnCopyClick(object sender, RoutedEventArgs e)
        {
            Dashboard.Copy();
        }

        private void OnPasteClick(object sender, RoutedEventArgs e)
        {
            Dashboard.Paste();
        }

        private void OnBringToFrontClick(object sender, RoutedEventArgs e)
        {
            Dashboard.BringToFront();
        }

        private void OnSendToBackClick(object sender, RoutedEventArgs e)
        {
            Dashboard.SendToBack();
        }

        /// <summary>
        /// This does the same undoable removal as OnDeleteClick, but also calls
        /// ManualActionExecuted and OnIsWidgetSelected. It marks the routed event handled so
        /// ancestor elements do not also receive the click.
        /// </summary>
        private void OnRemoveClick(object sender, RoutedEventArgs e)
        {
            Dashboard.ManualActionExecuted();
            Dashboard.PushUndo(new HistoryItem(WidgetData, ActionType.Remove), true);
            Dashboard.RemoveWidget(WidgetData, false, true);
            Dashboard.OnIsWidgetSelected();
            e.Handled = true;
        }

        #region Resize and move widget

        /// <summary>
        /// A mouse-down on the move handle selects Move, and OnMoveUnclick resets it to None. The
        /// resize handlers below set their strategy without a matching reset in this class.
        /// </summary>
        private void OnMoveClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            DragStrategy = DragStrategy.Move;
        }

        private void OnMoveUnclick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            DragStrategy = DragStrategy.None;
        }

        private void OnResizeLeftClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            DragStrategy = DragStrategy.ResizeLeft;
        }

        private void OnResizeRightClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            DragStrategy = DragStrategy.ResizeRight;
        }

        private void OnResizeTopClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            DragStrategy = DragStrategy.ResizeTop;
        }

        private void OnResizeBottomClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            DragStrategy = DragStrategy.ResizeBottom;
        }

        private void OnResizeBottomLeftClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            DragStrategy = DragStrategy.ResizeBottomLeft;
        }

        private void OnResizeBottomRightClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            DragStrategy = DragStrategy.ResizeBottomRight;
        }

        private void OnResizeTopLeftClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The top-left handle maps to ResizeLeftTop and the top-right handle to
            // ResizeRightTop.
            DragStrategy = DragStrategy.ResizeLeftTop;
        }

        private void OnResizeTopRightClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            DragStrategy = DragStrategy.ResizeRightTop;
        }
        #endregion
        #endregion

        /// <summary>
        /// Gets the Drag Strategy of the Widget.
        /// </summary>
        public DragStrategy DragStrategy { get; private set; }

        /// <summary>
        /// Control widget click event
        /// </summary>
        public bool AllowMouseEvents
        {
            // The getter reports the cursor grid's hit-testability. The setter changes it only
            // when WidgetData implements IWidgetEditMode with AlowMouseEventsEditMode true, so the
            // getter may not return the value last set.
            get { return m_gridCursor.IsHitTestVisible; }

            set
            {
                var widget = WidgetData as IWidgetEditMode;
                if (widget != null && widget.AlowMouseEventsEditMode)
                {
                    m_gridCursor.IsHitTestVisible = value;
                }
            }
        }
    }
}
