/*
 * A templated WPF control that hosts a designer: toolbar items, menu items, tool categories and
 * widgets, plus a surface editor and browser content. Most collection change handlers keep WPF's
 * logical tree in step with the collections and set private pane flags, and IsEditable overwrites
 * those same flags. Categories, tools and widgets are initialized with the workspace and this
 * control. Tool selection is mirrored between SelectedTool and each tool's IsSelected, and any
 * widget configuration change sets IsDirty, which raises IsDirtyChanged. Initialize(IWorkspace)
 * supplies the workspace and proxy, and Dispose releases every tool and widget still held.
 */
using Lantedor.Diagnostics;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Windows.Controls.SurfaceEditors;
using Lantedor.Platform.Windows.Controls.ToolbarItems;
using Lantedor.Platform.Windows.Controls.Tools;
using Lantedor.Platform.Windows.Controls.Tools.Categories;
using Lantedor.Platform.Windows.Controls.Widgets;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Windows.Data.Converters;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// XAML child content of a Designer element is assigned to BrowserContent.
    /// </summary>
    [System.Windows.Markup.ContentProperty("BrowserContent")]
    public class Designer : Control, IDisposable
    {
        /// <summary>
        /// The five pane flags are written from two places, the collection handlers and
        /// OnIsEditableChanged, and whichever ran last decides. For example, setting IsEditable to
        /// false hides the toolbar, but adding a toolbar item afterwards shows it again.
        /// </summary>
        public static readonly DependencyProperty IsBottomPaneVisibleProperty;
        public static readonly DependencyProperty IsDesignSurfaceVisibleProperty;
        public static readonly DependencyProperty IsDirtyProperty;
        public static readonly DependencyProperty IsEditableProperty;
        public static readonly DependencyProperty IsLeftPaneVisibleProperty;
        public static readonly DependencyProperty IsToolBarVisibleProperty;
        public static readonly DependencyProperty IsMenuVisibleProperty;

        public static readonly DependencyProperty SelectedToolProperty;
        public static readonly DependencyProperty SurfaceEditorProperty;
        public static readonly DependencyProperty ToolbarItemsProperty;
        public static readonly DependencyProperty MenuItemsProperty;
        public static readonly DependencyProperty TitleProperty;
        public static readonly DependencyProperty ToolCategoriesProperty;
        public static readonly DependencyProperty WidgetsProperty;
        public static readonly DependencyProperty BrowserContentProperty;

        /// <summary>
        /// Holds the items of ToolbarItems, ToolCategories and Widgets that were made logical
        /// children of this control; MenuItems never enter it. It is the only record
        /// OnCollectionChanged has for undoing a Reset.
        /// </summary>
        private readonly List<object> m_logicalItems = new List<object>();

        public bool IsDirty
        {
            get => (bool)GetValue(IsDirtyProperty);
            set => SetValue(IsDirtyProperty, value);
        }

        public bool IsEditable
        {
            get => (bool)GetValue(IsEditableProperty);
            set => SetValue(IsEditableProperty, value);
        }

        public DesignerTool SelectedTool
        {
            get => (DesignerTool)GetValue(SelectedToolProperty);
            set => SetValue(SelectedToolProperty, value);
        }

        public DesignerSurfaceEditor SurfaceEditor
        {
            get => (DesignerSurfaceEditor)GetValue(SurfaceEditorProperty);
            set => SetValue(SurfaceEditorProperty, value);
        }

        public ObservableCollection<DesignerToolbarItem> ToolbarItems
        {
            get => (ObservableCollection<DesignerToolbarItem>)GetValue(ToolbarItemsProperty);
            set => SetValue(ToolbarItemsProperty, value);
        }

        public ObservableCollection<MenuItem> MenuItems
        {
            get => (ObservableCollection<MenuItem>)GetValue(MenuItemsProperty);
            set => SetValue(MenuItemsProperty, value);
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public ObservableCollection<DesignerToolCategory> ToolCategories
        {
            get => (ObservableCollection<DesignerToolCategory>)GetValue(ToolCategoriesProperty);
            set => SetValue(ToolCategoriesProperty, value);
        }

        public ObservableCollection<DesignerWidget> Widgets
        {
            get => (ObservableCollection<DesignerWidget>)GetValue(WidgetsProperty);
            set => SetValue(WidgetsProperty, value);
        }

        public FrameworkElement BrowserContent
        {
            get => (FrameworkElement)GetValue(BrowserContentProperty);
            set => SetValue(BrowserContentProperty, value);
        }

        /// <summary>
        /// Set only by Initialize(IWorkspace), from the workspace, so it is null until then.
        /// </summary>
        public IDatastoreProxy Proxy { get; private set; }
        protected IWorkspace Workspace { get; private set; }

        private bool IsBottomPaneVisible
        {
            get => (bool)GetValue(IsBottomPaneVisibleProperty);
            set => SetValue(IsBottomPaneVisibleProperty, value);
        }

        private bool IsDesignSurfaceVisible
        {
            get => (bool)GetValue(IsDesignSurfaceVisibleProperty);
            set => SetValue(IsDesignSurfaceVisibleProperty, value);
        }

        private bool IsLeftPaneVisible
        {
            get => (bool)GetValue(IsLeftPaneVisibleProperty);
            set => SetValue(IsLeftPaneVisibleProperty, value);
        }

        private bool IsToolBarVisible
        {
            get => (bool)GetValue(IsToolBarVisibleProperty);
            set => SetValue(IsToolBarVisibleProperty, value);
        }

        private bool IsMenuVisible
        {
            get => (bool)GetValue(IsMenuVisibleProperty);
            set => SetValue(IsMenuVisibleProperty, value);
        }

        /// <summary>
        /// Raised on every actual change of IsDirty, both from false to true and back, because the
        /// dependency property callback runs only when the new value differs from the old one.
        /// </summary>
        public event EventHandler<EventArgs> IsDirtyChanged;

        static Designer()
        {
            IsBottomPaneVisibleProperty = DependencyProperty.Register("IsBottomPaneVisible", typeof(bool), typeof(Designer), new PropertyMetadata(false));
            IsDesignSurfaceVisibleProperty = DependencyProperty.Register("IsDesignSurfaceVisible", typeof(bool), typeof(Designer), new PropertyMetadata(false));
            // IsEditable defaults to true, but a default never runs the change callback. The pane
            // flags therefore start false and are first set by the collection handlers or by a
            // later change of IsEditable.
            IsDirtyProperty = DependencyProperty.Register("IsDirty", typeof(bool), typeof(Designer), new PropertyMetadata(false, OnPropertyIsDirtyChanged));
            IsEditableProperty = DependencyProperty.Register("IsEditable", typeof(bool), typeof(Designer), new PropertyMetadata(true, OnPropertyIsEditableChanged));
            IsLeftPaneVisibleProperty = DependencyProperty.Register("IsLeftPaneVisible", typeof(bool), typeof(Designer), new PropertyMetadata(false));
            IsToolBarVisibleProperty = DependencyProperty.Register("IsToolBarVisible", typeof(bool), typeof(Designer), new PropertyMetadata(false));
            IsMenuVisibleProperty = DependencyProperty.Register("IsMenuVisible", typeof(bool), typeof(Designer), new PropertyMetadata(false));

            SelectedToolProperty = DependencyProperty.Register("SelectedTool", typeof(DesignerTool), typeof(Designer), new PropertyMetadata(null, OnPropertySelectedToolChanged));
            SurfaceEditorProperty = DependencyProperty.Register("SurfaceEditor", typeof(DesignerSurfaceEditor), typeof(Designer), new PropertyMetadata(null, OnPropertySurfaceEditorChanged));
            ToolbarItemsProperty = DependencyProperty.Register("ToolbarItems", typeof(ObservableCollection<DesignerToolbarItem>), typeof(Designer));
            MenuItemsProperty = DependencyProperty.Register("MenuItems", typeof(ObservableCollection<MenuItem>), typeof(Designer));
            TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(Designer), new PropertyMetadata(string.Empty));
            ToolCategoriesProperty = DependencyProperty.Register("ToolCategories", typeof(ObservableCollection<DesignerToolCategory>), typeof(Designer));
            WidgetsProperty = DependencyProperty.Register("Widgets", typeof(ObservableCollection<DesignerWidget>), typeof(Designer));
            // BrowserContent has no change callback, so unlike SurfaceEditor it is not added to
            // the logical tree by this class.
            BrowserContentProperty = DependencyProperty.Register("BrowserContent", typeof(FrameworkElement), typeof(Designer), new PropertyMetadata(propertyChangedCallback: null));

            // Makes WPF look up the control's default style and template by the Designer type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Designer), new FrameworkPropertyMetadata(typeof(Designer)));
        }

        /// <summary>
        /// Each instance gets its own collections, and the handlers are attached only to these. A
        /// collection assigned later through a setter has no handlers, so its changes reach neither
        /// the logical tree nor the pane flags.
        /// </summary>
        public Designer()
        {
            ToolbarItems = new ObservableCollection<DesignerToolbarItem>();
            MenuItems = new ObservableCollection<MenuItem>();
            ToolCategories = new ObservableCollection<DesignerToolCategory>();
            Widgets = new ObservableCollection<DesignerWidget>();

            ToolbarItems.CollectionChanged += OnToolbarItemsCollectionChanged;
            MenuItems.CollectionChanged += OnMenuItemsCollectionChanged;
            ToolCategories.CollectionChanged += OnToolCategoriesCollectionChanged;
            Widgets.CollectionChanged += OnWidgetsCollectionChanged;
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// With disposing true, every tool of every category currently in ToolCategories and every
        /// widget in Widgets is unsubscribed before being disposed, so a late event can no longer
        /// call into this control. The collections themselves are left filled. With false, as from
        /// the finalizer, nothing is done here.
        /// </summary>
        public virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (var toolCategory in ToolCategories)
                {
                    foreach (var tool in toolCategory.Tools)
                    {
                        UnsubscribeTool(tool);
                        tool.Dispose();
                    }
                }
                foreach (var widget in Widgets)
                {
                    UnsubscribeWidget(widget);
                    widget.Dispose();
                }
            }
        }
        /// <summary>
        /// Runs Dispose(false), which releases nothing, and then removes this instance from
        /// MemoryProfiler.
        /// </summary>
        ~Designer()
        {
            Dispose(false);
            MemoryProfiler.RemoveInstance(this);
        }
        /// <summary>
        /// The static callbacks only forward to the instance; the as-cast skips any
        /// DependencyObject that is not a Designer.
        /// </summary>
        private static void OnPropertyIsDirtyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var designer = d as Designer;
            designer?.OnIsDirtyChanged();
        }

        private static void OnPropertyIsEditableChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var designer = d as Designer;
            designer?.OnIsEditableChanged();
        }

        private static void OnPropertySelectedToolChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var designer = d as Designer;
            designer?.OnSelectedToolChanged();
        }

        private static void OnPropertySurfaceEditorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var designer = d as Designer;
            designer?.OnSurfaceEditorChanged(e);
        }

        /// <summary>
        /// The converter in the template's resources gets the live ToolCategories collection;
        /// without this step it has none and reports every category as visible. Only the first such
        /// converter found is initialized.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            var converter = Template.Resources.Values.OfType<IsLastToolCategoryToVisibilityConverter>().FirstOrDefault();
            converter?.Initialize(ToolCategories);
        }

        /// <summary>
        /// Add and Remove mirror the changed items into both the logical tree and m_logicalItems.
        /// Replace and Move take no branch and change neither.
        /// </summary>
        private void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (var item in e.NewItems)
                {
                    AddLogicalChild(item);
                    m_logicalItems.Add(item);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (var item in e.OldItems)
                {
                    RemoveLogicalChild(item);
                    m_logicalItems.Remove(item);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // A Reset carries no OldItems and this control gives no LogicalChildren, so the
                // items taken in above that none of the three collections still holds are detached.
                foreach (var item in m_logicalItems.Except(ToolbarItems).Except(ToolCategories).Except(Widgets).ToList())
                {
                    // The ToList snapshot taken above lets this loop remove from m_logicalItems
                    // while walking it. Example: after ToolbarItems.Clear(), the former toolbar
                    // items are detached, while items still in ToolCategories or Widgets stay.
                    RemoveLogicalChild(item);
                    m_logicalItems.Remove(item);
                }
            }
        }

        private void OnIsDirtyChanged()
        {
            IsDirtyChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// All four pane flags follow IsEditable directly, without looking at the collections, so
        /// setting it to true shows even empty panes. IsDesignSurfaceVisible is left to
        /// SurfaceEditor.
        /// </summary>
        private void OnIsEditableChanged()
        {
            IsMenuVisible = IsEditable;
            IsToolBarVisible = IsEditable;
            IsLeftPaneVisible = IsEditable;
            IsBottomPaneVisible = IsEditable;
        }

        /// <summary>
        /// Every tool of every category gets IsSelected true only if it equals SelectedTool, so a
        /// null SelectedTool clears all of them. OnToolIsSelectedChanged acts only on tools that
        /// become selected, so the deselections made here do not feed back into SelectedTool.
        /// </summary>
        protected virtual void OnSelectedToolChanged()
        {
            var tool = SelectedTool;
            foreach (var toolCategory in ToolCategories)
            {
                foreach (var item in toolCategory.Tools)
                {
                    item.IsSelected = item.Equals(tool);
                }
            }
        }

        /// <summary>
        /// The old editor is taken out of the logical tree before the new one goes in, and the
        /// design surface is shown only while an editor is set.
        /// </summary>
        private void OnSurfaceEditorChanged(DependencyPropertyChangedEventArgs e)
        {
            RemoveLogicalChild(e.OldValue);
            AddLogicalChild(e.NewValue);

            IsDesignSurfaceVisible = SurfaceEditor != null;
        }

        private void OnToolbarItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnCollectionChanged(e);
            IsToolBarVisible = ToolbarItems.Count != 0;
        }

        /// <summary>
        /// Menu items only drive IsMenuVisible; they are not added to the logical tree or to
        /// m_logicalItems.
        /// </summary>
        private void OnMenuItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            IsMenuVisible = MenuItems.Count != 0;
        }

        /// <summary>
        /// Only a tool that turns selected updates SelectedTool. A tool that turns unselected
        /// leaves SelectedTool still pointing at it.
        /// </summary>
        private void OnToolIsSelectedChanged(object sender, EventArgs e)
        {
            var tool = sender as DesignerTool;
            if (tool != null && tool.IsSelected)
            {
                SelectedTool = tool;
            }
        }

        /// <summary>
        /// Categories are initialized with whatever Workspace holds at that moment, which is null
        /// before Initialize(IWorkspace). Their tools are initialized and subscribed here once
        /// Initialize(IWorkspace) has run, and otherwise by UpdateTools.
        /// </summary>
        private void OnToolCategoriesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The logical tree is updated first, for every action, before any category or tool is
            // initialized.
            OnCollectionChanged(e);

            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (DesignerToolCategory category in e.NewItems)
                {
                    category.Initialize(Workspace, this);
                    if (Workspace != null)
                    {
                        foreach (var tool in category.Tools)
                        {
                            tool.Initialize(Workspace, this);
                            SubscribeTool(tool);
                        }
                    }
                }
            }

            IsLeftPaneVisible = ToolCategories.Count != 0;
        }

        /// <summary>
        /// Initializes and subscribes every tool of every current category with the present
        /// Workspace, which covers categories added before Initialize(IWorkspace). Each call adds
        /// one more subscription per tool. After a second call, an IsSelectedChanged therefore
        /// reaches OnToolIsSelectedChanged twice, which only sets the same SelectedTool again.
        /// </summary>
        private void UpdateTools()
        {
            foreach (var category in ToolCategories)
            {
                foreach (var tool in category.Tools)
                {
                    tool.Initialize(Workspace, this);
                    SubscribeTool(tool);
                }
            }
        }

        /// <summary>
        /// IsDirty is only set here, never cleared. Once it is true, further configuration changes
        /// leave it unchanged and raise no second IsDirtyChanged.
        /// </summary>
        private void OnWidgetConfigurationChanged(object sender, EventArgs e)
        {
            IsDirty = true;
        }

        /// <summary>
        /// Widgets are initialized with Workspace as it is when they are added, which is null
        /// before Initialize(IWorkspace), and unlike tools they are not revisited later. Only
        /// Remove unsubscribes and disposes widgets. A Reset goes straight to the logical tree
        /// update.
        /// </summary>
        private void OnWidgetsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (DesignerWidget widget in e.NewItems)
                {
                    widget.Initialize(Workspace, this);
                    SubscribeWidget(widget);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (DesignerWidget widget in e.OldItems)
                {
                    UnsubscribeWidget(widget);
                    widget.Dispose();
                }
            }

            OnCollectionChanged(e);
            IsBottomPaneVisible = Widgets.Count != 0;
        }

        /// <summary>
        /// The workspace must not be null, since its Proxy is read at once. Workspace and Proxy are
        /// set before the virtual Initialize() so an override already sees them, and UpdateTools
        /// runs last so that the tools get the workspace too.
        /// </summary>
        public void Initialize(IWorkspace workspace)
        {
            Workspace = workspace;
            Proxy = workspace.Proxy;

            Initialize();
            UpdateTools();
        }

        /// <summary>
        /// Hook for derived designers, called by Initialize(IWorkspace) after Workspace and Proxy
        /// are set; it does nothing here.
        /// </summary>
        protected virtual void Initialize()
        {
        }

        /// <summary>
        /// Null tools are skipped, and the other three subscription helpers below skip null the
        /// same way.
        /// </summary>
        private void SubscribeTool(DesignerTool tool)
        {
            if (tool != null)
            {
                tool.IsSelectedChanged += OnToolIsSelectedChanged;
            }
        }

        private void SubscribeWidget(DesignerWidget widget)
        {
            if (widget != null)
            {
                widget.ConfigurationChanged += OnWidgetConfigurationChanged;
            }
        }

        private void UnsubscribeTool(DesignerTool tool)
        {
            if (tool != null)
            {
                tool.IsSelectedChanged -= OnToolIsSelectedChanged;
            }
        }

        private void UnsubscribeWidget(DesignerWidget widget)
        {
            if (widget != null)
            {
                widget.ConfigurationChanged -= OnWidgetConfigurationChanged;
            }
        }
    }
}
