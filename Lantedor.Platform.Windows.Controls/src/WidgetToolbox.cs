/*
 * Lists widget tools in an items control and lets the user drag one onto a dashboard panel to add
 * it. A left-button press records the tool under the pointer. A mouse move with the button still
 * down creates the widget and runs a blocking WPF drag carrying a DragData object under the
 * "DragData" format. The panel is told when the drag starts and stops. Initialize must be called
 * before any drag, because the drag code uses the dashboard it stores. After each dashboard view
 * change, a singleton tool is disabled while a widget of its type is on the dashboard, and the
 * converter turns that enabled flag into a cursor.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Windows.Controls.Dashboard.DragDrop;
using Lantedor.Sentinel.Common.Interfaces.Dashboard;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Interaction logic for WidgetToolbox.xaml
    /// </summary>
    public partial class WidgetToolbox : ItemsControl, IDisposable
    {
        /// <summary>
        /// The same delegate instance is kept so that the handler added before the drag can be
        /// removed afterwards.
        /// </summary>
        readonly QueryContinueDragEventHandler m_delegate = QueryContinueDragHandler;

        /// <summary>
        /// Gets the available widgets.
        /// </summary>
        /// <value>
        /// The available widgets.
        /// </value>
        public ObservableCollection<WidgetTool> AvailableWidgets { get; }

        /// <summary>
        /// The tool picked by the last left-button press; null when no drag is pending.
        /// </summary>
        WidgetTool m_draggedWidget;
        DashboardPanel m_dashboard;
        readonly IWorkspace m_workspace;
        DragData m_dragData;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        public WidgetToolbox(IWorkspace workspace)
        {
            // Created before InitializeComponent so the collection is non-null while the markup
            // loads.
            AvailableWidgets = new ObservableCollection<WidgetTool>();
            m_workspace = workspace;
            InitializeComponent();
        }

        /// <summary>
        /// Initializes the specified dashboard.
        /// </summary>
        /// <param name="dashboard">The dashboard.</param>
        public void Initialize(DashboardPanel dashboard)
        {
            // Keeps the panel that every later drag targets, and refreshes singleton availability
            // whenever its views change.
            m_dashboard = dashboard;
            m_dashboard.ViewsChanged += OnDashboardViewsChanged;
        }

        /// <summary>
        /// When overridden in a derived class, is used to determine whether to use the item container template (that you can create by using the <see cref="P:System.Windows.Controls.ItemsControl.ItemTemplate" /> property) to display the specified item.
        /// </summary>
        /// <param name="item">Specified item.</param>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // Every item gets a generated container, so ContainerFromItem and ItemFromContainer
            // work for all tools.
            return false;
        }

        /// <summary>
        /// Polled by WPF during the drag. Releasing the left button drops the widget, and holding
        /// it keeps the drag going.
        /// </summary>
        private static void QueryContinueDragHandler(object source, QueryContinueDragEventArgs e)
        {
            e.Handled = true;
            if ((e.KeyStates & DragDropKeyStates.LeftMouseButton) == DragDropKeyStates.LeftMouseButton)
            {
                e.Action = DragAction.Continue;
            }
            else
            {
                e.Action = DragAction.Drop;
                return;
            }

            if ((e.KeyStates & DragDropKeyStates.MiddleMouseButton) == DragDropKeyStates.MiddleMouseButton)
            {
                e.Action = DragAction.Continue;
            }
        }

        void StartDragAndDrop()
        {
            // A disabled tool, such as a singleton already on the dashboard, never starts a drag.
            if (m_draggedWidget == null || m_draggedWidget.IsEnabled == false)
            {
                return;
            }

            var widget = m_draggedWidget.CreateWidget(m_workspace, m_dashboard.DashboardContext);
            // The new widget is placed above the existing ones.
            widget.ZOrder = m_dashboard.GetNextTopZIndex();

            m_dragData = new DragData
            {
                Widget = widget,
                Strategy = DragStrategy.Auto,
                IsAdding = true,
                Offset = new Point(widget.WidgetSize.Width * DashboardPanel.CellSize.Width / 2, 12)
            };

            m_dashboard.IsDragging = true;
            m_dashboard.OnDragDropStarted();

            try
            {
                DragDrop.AddQueryContinueDragHandler(this, m_delegate);
                // DoDragDrop blocks until the drop or cancel completes.
                DragDrop.DoDragDrop(this, new DataObject("DragData", m_dragData), DragDropEffects.Move);
            }
            catch (Exception)
            {
                return; // this might happen if this method is called during a DoDragDrop operation. Should never happen.
            }
            finally
            {
                // Runs even after the catch, so the panel is always told the drag ended. Clearing
                // the tool makes the next mouse move start nothing until a new press.
                DragDrop.RemoveQueryContinueDragHandler(this, m_delegate);
                m_dashboard.EndDragDrop();
                m_draggedWidget = null;
                m_dashboard.OnDragDropStopped(widget);

            }
        }

        void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // ContainerFromElement finds the item container that holds the clicked visual. Without
            // one, the toolbox's own DataContext is tried as the tool.
            if (ContainerFromElement((Visual)e.OriginalSource) is not FrameworkElement parent)
            {
                m_draggedWidget = DataContext as WidgetTool;
            }
            else
            {
                if (parent == e.Source)
                {
                    // When the container itself raised the event, the item is resolved through the
                    // generator rather than from its DataContext.
                    m_draggedWidget = ItemContainerGenerator.ItemFromContainer(parent) as WidgetTool;
                }
                else
                {
                    m_draggedWidget = parent.DataContext as WidgetTool;
                }
            }
        }

        void OnPreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (m_draggedWidget == null)
            {
                return;
            }

            // A tool whose container is not currently generated does not start a drag.
            var item = ItemContainerGenerator.ContainerFromItem(m_draggedWidget) as FrameworkElement;
            if (item == null)
            {
                return;
            }

            if (e.LeftButton == MouseButtonState.Pressed)
            {
                StartDragAndDrop();
            }
        }

        void OnDashboardViewsChanged(object sender, EventArgs e)
        {
            var singletons = AvailableWidgets.Where(x => x.IsSingleton);
            var widgets = m_dashboard.GetWidgets();
            var groups = widgets.GroupBy(x => x.WidgetTypeId);
            foreach (var tool in singletons)
            {
                var widgetGroup = groups.FirstOrDefault(x => x.Key == tool.Type);
                // The group is null when no widget of this type exists, so the tool is enabled
                // when there is no match or the count is zero.
                tool.IsEnabled = widgetGroup?.Count() is null or 0;
            }
        }

        /// <summary>
        ///  Clean up
        /// </summary>
        public void Dispose()
        {
            // Unsubscribing releases the dashboard's reference to this toolbox.
            if (m_dashboard != null)
            {
                m_dashboard.ViewsChanged -= OnDashboardViewsChanged;
                m_dashboard = null;
            }

            m_draggedWidget?.Dispose();
            m_draggedWidget = null;
            AvailableWidgets.Clear();
        }
    }

    #region Value Converters

    [ValueConversion(typeof(bool), typeof(Cursor))]
    sealed class WidgetToolCursorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // Only an explicit false shows the No cursor; true, null or non-bool values show Hand.
            if (value is bool isEnabled && !isEnabled)
            {
                return Cursors.No;
            }

            return Cursors.Hand;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // The converter only works one way, from the flag to the cursor.
            throw new NotSupportedException();
        }
    }

    #endregion
}
