using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Platform.Interfaces.Dashboard;
using Lantedor.Platform.Windows.Controls.Dashboard;
using Lantedor.Sentinel.Common.Interfaces.Dashboard;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// The dashboard surface: widgets laid on a grid of <see cref="CellSize"/> cells, each shown in a
    /// <see cref="WidgetContainer"/> and stacked by z-order. It keeps the selection, an undo/redo history, a
    /// clipboard of widgets, the edit and drag state and the dashboard-wide refresh settings.
    /// </summary>
    public class DashboardPanel : Panel, IDisposable
    {
        /// <summary>Size of one grid cell, in device-independent pixels.</summary>
        public static readonly Size CellSize = new Size(40, 40);

        public static readonly DependencyProperty IsEditModeProperty =
            DependencyProperty.Register(nameof(IsEditMode), typeof(bool), typeof(DashboardPanel), new PropertyMetadata(false, OnIsEditModeChanged));

        public static readonly DependencyProperty AutoSaveProperty =
            DependencyProperty.Register(nameof(AutoSave), typeof(bool), typeof(DashboardPanel), new PropertyMetadata(false));

        private readonly List<IWidget> m_widgets = new List<IWidget>();
        private readonly Dictionary<IWidget, WidgetContainer> m_views = new Dictionary<IWidget, WidgetContainer>();
        private readonly Dictionary<IWidget, WidgetLayout> m_layouts = new Dictionary<IWidget, WidgetLayout>();
        private readonly Stack<HistoryItem> m_undo = new Stack<HistoryItem>();
        private readonly Stack<HistoryItem> m_redo = new Stack<HistoryItem>();
        private readonly List<KeyValuePair<IWidget, WidgetLayout>> m_clipboard = new List<KeyValuePair<IWidget, WidgetLayout>>();
        private bool m_refreshAutomatically;
        private int m_refreshIntervalInSec;

        public DashboardPanel()
        {
            SelectedWidgets.CollectionChanged += (sender, e) => OnIsWidgetSelected();
        }

        /// <summary>Raised when a widget is selected or unselected.</summary>
        public event EventHandler IsWidgetSelectedChanged;

        /// <summary>Raised when the dashboard-wide settings (refresh) change.</summary>
        public event EventHandler SettingsChanged;

        /// <summary>Raised when widgets are added to or removed from the dashboard.</summary>
        public event EventHandler ViewsChanged;

        /// <summary>Raised when the user asks for the dashboard options.</summary>
        public event EventHandler OptionsRequested;

        /// <summary>Raised by <see cref="SaveDashboard"/> with the saved task; the page stores the widgets.</summary>
        public event EventHandler<DashboardSaveEventArgs> SaveRequested;

        /// <summary>Raised when the user acts on the dashboard by hand (not through a drag).</summary>
        public event EventHandler ManualAction;

        public IWorkspace Workspace { get; private set; }

        /// <summary>Makes the content shown for a widget (set by the page that knows the widget kinds); without it containers stay empty.</summary>
        public Func<IWidget, UIElement> WidgetViewFactory { get; set; }

        /// <summary>The context new widgets are made for.</summary>
        public IDashboardContext DashboardContext { get; private set; }

        /// <summary>Whether the user may modify the dashboard's task.</summary>
        public bool ModifyTaskPrivilegeGranted { get; private set; }

        public ObservableCollection<IWidget> SelectedWidgets { get; } = new ObservableCollection<IWidget>();

        public bool IsEditMode
        {
            get => (bool)GetValue(IsEditModeProperty);
            set => SetValue(IsEditModeProperty, value);
        }

        /// <summary>Whether leaving edit mode saves without asking.</summary>
        public bool AutoSave
        {
            get => (bool)GetValue(AutoSaveProperty);
            set => SetValue(AutoSaveProperty, value);
        }

        /// <summary>Whether there are changes not saved yet.</summary>
        public bool IsDirty { get; private set; }

        public bool IsDragging { get; set; }

        public bool CanUndo => m_undo.Count > 0;

        public bool CanRedo => m_redo.Count > 0;

        public bool RefreshAutomatically
        {
            get => m_refreshAutomatically;
            set
            {
                if (m_refreshAutomatically != value)
                {
                    m_refreshAutomatically = value;
                    SettingsChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public int RefreshIntervalInSec
        {
            get => m_refreshIntervalInSec;
            set
            {
                if (m_refreshIntervalInSec != value)
                {
                    m_refreshIntervalInSec = value;
                    SettingsChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public void Initialize(IWorkspace workspace, IDashboardContext dashboardContext, bool modifyTaskPrivilegeGranted)
        {
            Workspace = workspace;
            DashboardContext = dashboardContext;
            ModifyTaskPrivilegeGranted = modifyTaskPrivilegeGranted;
        }

        /// <summary>The widgets on the dashboard.</summary>
        public IList<IWidget> GetWidgets() => m_widgets.ToList();

        /// <summary>A z-order above every widget.</summary>
        public int GetNextTopZIndex() => m_layouts.Count == 0 ? 0 : m_layouts.Values.Max(l => l.ZOrder) + 1;

        /// <summary>Where a widget is: top-left cell (X column, Y row), size in cells, z-order; null when it is not on the dashboard.</summary>
        public WidgetLayout GetLayout(IWidget widget)
        {
            return widget != null && m_layouts.TryGetValue(widget, out var layout) ? layout : null;
        }

        /// <summary>The container showing this widget; made (when <paramref name="create"/>) if there is none.</summary>
        public WidgetContainer GetOrCreateWidgetView(IWidget widget, bool create)
        {
            if (widget == null)
            {
                return null;
            }
            if (!m_views.TryGetValue(widget, out var container) && create)
            {
                container = new WidgetContainer();
                container.Initialize(Workspace, this, WidgetViewFactory?.Invoke(widget), widget);
                m_views[widget] = container;
            }
            return container;
        }

        /// <summary>Places a widget on the dashboard at this layout (recorded for undo when asked).</summary>
        public void AddWidget(IWidget widget, WidgetLayout layout, bool recordUndo)
        {
            if (widget == null || m_widgets.Contains(widget))
            {
                return;
            }
            m_layouts[widget] = layout ?? new WidgetLayout(new Point(0, GetRowCount()), new Size(1, 1), GetNextTopZIndex());
            if (recordUndo)
            {
                PushUndo(new HistoryItem(widget, Dashboard.ActionType.Add, m_layouts[widget]), true);
            }
            m_widgets.Add(widget);
            var view = GetOrCreateWidgetView(widget, true);
            if (view.Parent == null)
            {
                Children.Add(view);
            }
            MarkDirty();
            ViewsChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Takes a widget off the dashboard.</summary>
        /// <param name="recordUndo">Whether the removal is recorded here (callers that pushed their own item pass false).</param>
        /// <param name="markDirty">Whether the dashboard then has changes to save.</param>
        public void RemoveWidget(IWidget widget, bool recordUndo, bool markDirty)
        {
            if (widget == null || !m_widgets.Remove(widget))
            {
                return;
            }
            if (recordUndo)
            {
                PushUndo(new HistoryItem(widget, Dashboard.ActionType.Remove, GetLayout(widget)), true);
            }
            SelectedWidgets.Remove(widget);
            if (m_views.TryGetValue(widget, out var view))
            {
                Children.Remove(view);
                m_views.Remove(widget);
            }
            m_layouts.Remove(widget);
            if (markDirty)
            {
                MarkDirty();
            }
            ViewsChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Records a change for undo; a new change forgets what could be redone.</summary>
        public void PushUndo(HistoryItem item, bool clearRedo)
        {
            if (item == null)
            {
                return;
            }
            if (item.Layout == null && GetLayout(item.Widget) is WidgetLayout layout)
            {
                // A caller that pushes before removing does not know the layout; it is taken now.
                item = new HistoryItem(item.Widget, item.Action, layout);
            }
            m_undo.Push(item);
            if (clearRedo)
            {
                m_redo.Clear();
            }
        }

        public void Undo()
        {
            if (m_undo.Count > 0)
            {
                var item = m_undo.Pop();
                m_redo.Push(Revert(item));
            }
        }

        public void Redo()
        {
            if (m_redo.Count > 0)
            {
                var item = m_redo.Pop();
                m_undo.Push(Revert(item));
            }
        }

        /// <summary>Selects a widget; <paramref name="addToSelection"/> keeps the others selected, <paramref name="toggle"/> unselects a selected one.</summary>
        public bool TrySelectWidget(IWidget widget, bool addToSelection, bool toggle)
        {
            if (widget == null || !m_widgets.Contains(widget))
            {
                return false;
            }
            if (toggle && SelectedWidgets.Contains(widget))
            {
                SetSelected(widget, false);
                return true;
            }
            if (!addToSelection)
            {
                foreach (var other in SelectedWidgets.Where(w => w != widget).ToList())
                {
                    SetSelected(other, false);
                }
            }
            if (!SelectedWidgets.Contains(widget))
            {
                SetSelected(widget, true);
            }
            return true;
        }

        public void ClearSelection()
        {
            foreach (var widget in SelectedWidgets.ToList())
            {
                SetSelected(widget, false);
            }
        }

        /// <summary>Tells the listeners the selection changed.</summary>
        public void OnIsWidgetSelected()
        {
            IsWidgetSelectedChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Shows a widget's view again, made anew when <paramref name="recreate"/>.</summary>
        public void RefreshWidget(IWidget widget, bool recreate)
        {
            if (widget == null || !m_views.TryGetValue(widget, out var view))
            {
                return;
            }
            if (recreate)
            {
                Children.Remove(view);
                m_views.Remove(widget);
                Children.Add(GetOrCreateWidgetView(widget, true));
            }
            InvalidateMeasure();
        }

        public void Copy()
        {
            m_clipboard.Clear();
            m_clipboard.AddRange(SelectedWidgets.Select(w => new KeyValuePair<IWidget, WidgetLayout>(w, GetLayout(w))));
        }

        public void Cut()
        {
            Copy();
            foreach (var pair in m_clipboard)
            {
                RemoveWidget(pair.Key, true, true);
            }
        }

        /// <summary>Puts the copied widgets back on the dashboard, in front of the others (a widget already there is left alone).</summary>
        public void Paste()
        {
            foreach (var pair in m_clipboard.Where(p => !m_widgets.Contains(p.Key)).ToList())
            {
                var copied = pair.Value;
                var layout = copied == null ? null : new WidgetLayout(copied.Position, copied.Size, GetNextTopZIndex());
                AddWidget(pair.Key, layout, true);
            }
        }

        public void BringToFront()
        {
            foreach (var widget in SelectedWidgets.Where(m_layouts.ContainsKey).OrderBy(w => m_layouts[w].ZOrder).ToList())
            {
                PushUndo(new HistoryItem(widget, Dashboard.ActionType.Move, m_layouts[widget]), true);
                m_layouts[widget] = m_layouts[widget].WithZOrder(GetNextTopZIndex());
            }
            MarkDirty();
            InvalidateArrange();
        }

        public void SendToBack()
        {
            foreach (var widget in SelectedWidgets.Where(m_layouts.ContainsKey).OrderByDescending(w => m_layouts[w].ZOrder).ToList())
            {
                PushUndo(new HistoryItem(widget, Dashboard.ActionType.Move, m_layouts[widget]), true);
                m_layouts[widget] = m_layouts[widget].WithZOrder(m_layouts.Values.Min(l => l.ZOrder) - 1);
            }
            MarkDirty();
            InvalidateArrange();
        }

        public void ShowOptions()
        {
            OptionsRequested?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Hands the widgets to the page for saving in the task; the dashboard then has no unsaved change.</summary>
        /// <param name="userTask">The saved task the dashboard is stored in.</param>
        /// <param name="notify">Whether the listeners of <see cref="SaveRequested"/> are told.</param>
        public void SaveDashboard(Guid userTask, bool notify)
        {
            if (notify)
            {
                SaveRequested?.Invoke(this, new DashboardSaveEventArgs(userTask, GetWidgets(), RefreshAutomatically, RefreshIntervalInSec));
            }
            IsDirty = false;
        }

        public void ManualActionExecuted()
        {
            ManualAction?.Invoke(this, EventArgs.Empty);
        }

        public void OnDragDropStarted()
        {
            IsDragging = true;
        }

        public void EndDragDrop()
        {
            IsDragging = false;
        }

        /// <summary>A dragged widget was dropped: one not on the dashboard yet is placed below the others.</summary>
        public void OnDragDropStopped(IWidget widget)
        {
            IsDragging = false;
            if (widget != null && !m_widgets.Contains(widget))
            {
                AddWidget(widget, null, true);
            }
            InvalidateArrange();
        }

        /// <summary>Moves or resizes a widget on the grid (recorded for undo).</summary>
        public void MoveWidget(IWidget widget, Point position, Size size)
        {
            if (widget == null || !m_layouts.TryGetValue(widget, out var layout))
            {
                return;
            }
            PushUndo(new HistoryItem(widget, Dashboard.ActionType.Move, layout), true);
            m_layouts[widget] = new WidgetLayout(position, size, layout.ZOrder);
            MarkDirty();
        }

        public void Dispose()
        {
            Children.Clear();
            m_views.Clear();
            m_layouts.Clear();
            m_widgets.Clear();
            m_clipboard.Clear();
            m_undo.Clear();
            m_redo.Clear();
            SelectedWidgets.Clear();
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            foreach (var pair in m_views)
            {
                var layout = GetLayout(pair.Key);
                if (layout != null)
                {
                    pair.Value.Measure(new Size(layout.Size.Width * CellSize.Width, layout.Size.Height * CellSize.Height));
                }
            }
            return new Size(GetColumnCount() * CellSize.Width, GetRowCount() * CellSize.Height);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            foreach (var pair in m_views)
            {
                var layout = GetLayout(pair.Key);
                if (layout == null)
                {
                    continue;
                }
                pair.Value.Arrange(new Rect(layout.Position.X * CellSize.Width, layout.Position.Y * CellSize.Height,
                    layout.Size.Width * CellSize.Width, layout.Size.Height * CellSize.Height));
                SetZIndex(pair.Value, layout.ZOrder);
            }
            return finalSize;
        }

        /// <summary>Columns the widgets reach (right edge of the rightmost one).</summary>
        private int GetColumnCount() => m_layouts.Count == 0 ? 0 : (int)m_layouts.Values.Max(l => l.Position.X + l.Size.Width);

        /// <summary>Rows the widgets reach (bottom edge of the lowest one).</summary>
        private int GetRowCount() => m_layouts.Count == 0 ? 0 : (int)m_layouts.Values.Max(l => l.Position.Y + l.Size.Height);

        private void SetSelected(IWidget widget, bool selected)
        {
            if (selected)
            {
                SelectedWidgets.Add(widget);
            }
            else
            {
                SelectedWidgets.Remove(widget);
            }
            if (m_views.TryGetValue(widget, out var view))
            {
                view.IsSelected = selected;
            }
        }

        private static void OnIsEditModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var dashboard = (DashboardPanel)d;
            if (!(bool)e.NewValue)
            {
                dashboard.ClearSelection();
            }
        }

        private void MarkDirty()
        {
            IsDirty = true;
            InvalidateMeasure();
        }

        /// <summary>Undoes one change and gives the item that does it again.</summary>
        private HistoryItem Revert(HistoryItem item)
        {
            var widget = item.Widget;
            switch (item.Action)
            {
                case Dashboard.ActionType.Add:
                    var added = GetLayout(widget);
                    RemoveWidget(widget, false, true);
                    return new HistoryItem(widget, Dashboard.ActionType.Remove, added);
                case Dashboard.ActionType.Remove:
                    AddWidget(widget, item.Layout, false);
                    return new HistoryItem(widget, Dashboard.ActionType.Add, item.Layout);
                default:
                    var redo = new HistoryItem(widget, Dashboard.ActionType.Move, GetLayout(widget));
                    if (item.Layout != null && m_layouts.ContainsKey(widget))
                    {
                        m_layouts[widget] = item.Layout;
                        MarkDirty();
                    }
                    return redo;
            }
        }
    }

    /// <summary>Where a widget sits on the dashboard grid.</summary>
    public class WidgetLayout
    {
        public WidgetLayout(Point position, Size size, int zOrder)
        {
            Position = position;
            Size = size;
            ZOrder = zOrder;
        }

        /// <summary>Top-left cell (X: column, Y: row).</summary>
        public Point Position { get; }

        /// <summary>Size in cells (Width: columns, Height: rows).</summary>
        public Size Size { get; }

        /// <summary>Stacking order; higher is in front.</summary>
        public int ZOrder { get; }

        public WidgetLayout WithZOrder(int zOrder) => new WidgetLayout(Position, Size, zOrder);
    }

    /// <summary>What <see cref="DashboardPanel.SaveDashboard"/> hands over for saving.</summary>
    public class DashboardSaveEventArgs : EventArgs
    {
        public DashboardSaveEventArgs(Guid userTask, IList<IWidget> widgets, bool refreshAutomatically, int refreshIntervalInSec)
        {
            UserTask = userTask;
            Widgets = widgets;
            RefreshAutomatically = refreshAutomatically;
            RefreshIntervalInSec = refreshIntervalInSec;
        }

        public Guid UserTask { get; }

        public IList<IWidget> Widgets { get; }

        public bool RefreshAutomatically { get; }

        public int RefreshIntervalInSec { get; }
    }
}
