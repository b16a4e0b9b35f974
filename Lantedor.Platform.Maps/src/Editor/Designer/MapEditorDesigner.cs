using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Xaml;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Designer;
using Lantedor.Platform.Maps.Designer.ToolbarItems;
using Lantedor.Platform.Maps.Designer.Widgets;
using Lantedor.Platform.Maps.Editor.Designer;
using Lantedor.Platform.Maps.Editor.MapCanvas;
using Lantedor.Platform.Maps.Editor.Tools;
using Lantedor.Platform.Maps.Editor.Tools.EditorDesignerTools;
using Lantedor.Platform.Maps.Editor.ToolbarItems;
using Lantedor.Platform.Maps.Editor.ToolCategories;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Platform.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Maps.Editor.Widgets;

namespace Lantedor.Platform.Maps.Editor.Designer
{
    /// <summary>
    /// Control for a basic editor based on EditorDesigner.
    /// </summary>
    public class MapEditorDesigner : Control
    {
        #region Dependency properties

        /// <summary>
        /// DependencyProperty backing the IsDirty property.
        /// </summary>
        public static readonly DependencyProperty IsDirtyProperty =
            DependencyProperty.Register("IsDirty", typeof(bool), typeof(MapEditorDesigner));
        /// <summary>
        /// Determines if the Property bag should be in Fov test Mode
        /// </summary>
        public bool IsFovTestMode { get; set; }

        /// <summary>
        /// Determines if the editor is in a dirty state.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                return (bool)GetValue(IsDirtyProperty);
            }
            set
            {
                SetValue(IsDirtyProperty, value);
            }
        }

        /// <summary>
        /// DependencyProperty backing the IsMapLoaded property.
        /// </summary>
        public static readonly DependencyProperty IsMapLoadedProperty =
            DependencyProperty.Register("IsMapLoaded", typeof(bool), typeof(MapEditorDesigner), new PropertyMetadata(false, OnPropertyIsMapLoaded));

        /// <summary>
        /// Determines if a map is currently loaded.
        /// </summary>
        public bool IsMapLoaded
        {
            get
            {
                return (bool)GetValue(IsMapLoadedProperty);
            }
            set
            {
                SetValue(IsMapLoadedProperty, value);
            }
        }

        /// <summary>
        /// Runs only when the value actually changes, since the dependency property system skips
        /// the callback when the same value is set again; the default is false.
        /// </summary>
        private static void OnPropertyIsMapLoaded(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MapEditorDesigner obj = d as MapEditorDesigner;

            if (obj != null)
            {
                obj.OnIsMapLoadedChanged();
            }
        }

        /// <summary>
        /// Editor designer found in the template.
        /// </summary>
        public EditorDesigner Designer { get; private set; }

        private IDatastoreProxy m_proxy;

        /// <summary>
        /// Proxy used to communicate with the server.
        /// </summary>
        public IDatastoreProxy Proxy
        {
            get
            {
                return m_proxy;
            }
        }

        /// <summary>
        /// DependencyProperty backing the SelectedTool property.
        /// </summary>
        public static readonly DependencyProperty SelectedToolProperty =
            DependencyProperty.Register("SelectedTool", typeof(MapEditorTool), typeof(MapEditorDesigner), new PropertyMetadata(null, OnPropertySelectedToolChanged));

        /// <summary>
        /// Current Map Editor tool.
        /// </summary>
        public MapEditorTool SelectedTool
        {
            get
            {
                return (MapEditorTool)GetValue(SelectedToolProperty);
            }
            set
            {
                SetValue(SelectedToolProperty, value);
            }
        }

        /// <summary>
        /// Keeps every tool's IsSelected in line with SelectedTool, so a null SelectedTool
        /// deselects all tools. Setting IsSelected to true fires the handler added in
        /// UpdateToolCategories, which assigns the same SelectedTool again. That is not a change,
        /// so this callback does not run again.
        /// </summary>
        private void OnSelectedToolChanged()
        {
            foreach (var categ in ToolCategories)
            {
                foreach (var tool in categ.Tools)
                {
                    // Covers tools in every category, including ones that are not available and
                    // were never wrapped or initialized by UpdateToolCategories.
                    tool.IsSelected = tool.Equals(SelectedTool);
                }
            }
        }

        private static void OnPropertySelectedToolChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MapEditorDesigner obj = d as MapEditorDesigner;

            if (obj != null)
            {
                obj.OnSelectedToolChanged();
            }
        }

        /// <summary>
        /// DependencyProperty backing the Canvas property.
        /// </summary>
        public static readonly DependencyProperty CanvasProperty =
            DependencyProperty.Register("Canvas", typeof(EditorMapCanvas), typeof(MapEditorDesigner));

        /// <summary>
        /// Map canvas.
        /// </summary>
        public EditorMapCanvas Canvas
        {
            get
            {
                return (EditorMapCanvas)GetValue(CanvasProperty);
            }
            set
            {
                SetValue(CanvasProperty, value);
            }
        }

        /// <summary>
        /// DependencyProperty backing the CanvasOverlay property.
        /// </summary>
        public static readonly DependencyProperty CanvasOverlayProperty =
            DependencyProperty.Register("CanvasOverlay", typeof(FrameworkElement), typeof(MapEditorDesigner), new PropertyMetadata(null, OnPropertyCanvasOverlayChanged));

        /// <summary>
        /// Overlay for the map canvas.
        /// </summary>
        public MapDesignerOverlayTool CanvasOverlay
        {
            get
            {
                return (MapDesignerOverlayTool)GetValue(CanvasOverlayProperty);
            }
            set
            {
                SetValue(CanvasOverlayProperty, value);
            }
        }

        /// <summary>
        /// The callback converts with "as", so a value that is not a MapDesignerOverlayTool reaches
        /// OnCanvasOverlayChanged as null.
        /// </summary>
        private static void OnPropertyCanvasOverlayChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MapEditorDesigner obj = d as MapEditorDesigner;

            if (obj != null)
            {
                obj.OnCanvasOverlayChanged(e.OldValue as MapDesignerOverlayTool, e.NewValue as MapDesignerOverlayTool);
            }
        }

        /// <summary>
        /// DependencyProperty backing the Title property.
        /// </summary>
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(MapEditorDesigner));

        private string m_title = string.Empty;

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>Value of the title.</value>
        public string Title
        {
            get
            {
                return (string)GetValue(TitleProperty);
            }
            set
            {
                SetValue(TitleProperty, value);
            }
        }

        private readonly ObservableCollection<MapToolbarItem> m_toolbarItems = new ObservableCollection<MapToolbarItem>();

        /// <summary>
        /// ToolbarItems to be defined by implementers.
        /// </summary>
        public ObservableCollection<MapToolbarItem> ToolbarItems
        {
            get
            {
                return m_toolbarItems;
            }
        }

        private readonly ObservableCollection<MenuItem> m_menuItems = new ObservableCollection<MenuItem>();

        /// <summary>
        /// Menu items to be added to the designer menu.
        /// </summary>
        public ObservableCollection<MenuItem> MenuItems
        {
            get
            {
                return m_menuItems;
            }
        }

        private readonly ObservableCollection<MapEditorToolCategory> m_toolCategories = new ObservableCollection<MapEditorToolCategory>();

        /// <summary>
        /// ToolCategories to be defined by implementers.
        /// </summary>
        public ObservableCollection<MapEditorToolCategory> ToolCategories
        {
            get
            {
                return m_toolCategories;
            }
        }

        private readonly ObservableCollection<MapWidget> m_widgets = new ObservableCollection<MapWidget>();

        /// <summary>
        /// Widgets to be defined by implementers.
        /// </summary>
        public ObservableCollection<MapWidget> Widgets
        {
            get
            {
                return m_widgets;
            }
        }

        /// <summary>
        /// Gets the Workspace.
        /// </summary>
        /// <value>The Workspace.</value>
        public IWorkspace Workspace
        {
            get
            {
                return m_workspace;
            }
        }

        private IWorkspace m_workspace;

        #endregion Dependency properties

        #region Events

        /// <summary>
        /// Notifies when IsMapLoaded DependencyProperty changes.
        /// </summary>
        public event EventHandler<EventArgs> IsMapLoadedChanged;

        /// <summary>
        /// Notifies when SelectedItem changes.
        /// </summary>
        public event EventHandler<List<FrameworkElement>> SelectedItemChanged;

        #endregion

        #region Constructor

        /// <summary>
        /// Parameterless constructor.
        /// </summary>
        public MapEditorDesigner()
        {
        }

        /// <summary>
        /// Static contructor.
        /// </summary>
        static MapEditorDesigner()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MapEditorDesigner),
                new FrameworkPropertyMetadata(typeof(MapEditorDesigner)));
        }

        #endregion Constructor

        #region IDisposable

        /// <summary>
        /// Dispose.
        /// </summary>
        public void Dispose()
        {
            // Only the disposing path releases anything; the finalizer passes false and does
            // nothing.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose.
        /// </summary>
        /// <param name="disposing">disposing.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Canvas handlers are removed before the items are disposed. This stops
                // OnCanvasSelectedItemsChanged and OnCanvasModified from reaching widgets that are
                // being torn down.
                UnsubscribeSurfaceEditor();

                foreach (MapToolbarItem item in ToolbarItems)
                {
                    item.Dispose();
                }

                foreach (MenuItem menu in MenuItems)
                {
                    // Only MapMenuItem entries own resources here; plain MenuItem entries are left
                    // as they are.
                    if (menu is MapMenuItem)
                    {
                        (menu as MapMenuItem).Dispose();
                    }
                }

                foreach (MapEditorToolCategory category in ToolCategories)
                {
                    category.Dispose();
                }

                foreach (MapWidget widget in Widgets)
                {
                    // The handler is removed before Dispose so the widget no longer refers back to
                    // this control.
                    widget.ConfigurationChanged -= OnWidgetConfigurationChanged;
                    widget.Dispose();
                }

                if (Designer != null)
                {
                    // Undoes the subscription made in OnApplyTemplate. Designer is cleared so
                    // later calls that check for null skip the disposed instance.
                    SelectedItemChanged -= Designer.OnSelectedItemChanged;
                    Designer.Dispose();
                    Designer = null;
                }
            }
        }

        /// <summary>
        /// Finalizer.
        /// </summary>
        ~MapEditorDesigner()
        {
            Dispose(false);
        }

        #endregion IDisposable

        #region Methods

        /// <summary>
        /// Order matters: the old overlay is closed before it is replaced, and the new overlay is
        /// opened only after the designer, when present, holds it.
        /// </summary>
        private void OnCanvasOverlayChanged(MapDesignerOverlayTool previousTool, MapDesignerOverlayTool newTool)
        {
            if (previousTool != null)
            {
                previousTool.OnClosed();
            }

            if (Designer != null)
            {
                Designer.SurfaceEditorOverlay = newTool;
            }

            if (newTool != null)
            {
                newTool.OnOpened();
            }
        }

        /// <summary>
        /// Raises the System.Windows.FrameworkElement.KeyDown routed event.
        /// </summary>
        /// <param name="e">The event data.</param>
        /// <remarks>
        /// The Lantedor map control takes the keyboard handling very seriously,
        /// to the point of preventing the controls keyboards handlers from
        /// ever getting invoked if they are in the visual tree of the map control.
        /// This is a known issue in the Lantedor Map Control.
        /// The workaround suggested for it is to subclass the Lantedor Map Control
        /// and implement the OnKeyDown handler with the original implementation as well as
        /// a method we could inherit from. Not only does this mean that we’ll not
        /// have to copy-paste code all over the place but it also means that other Map Classes
        /// which subclasses GMapControl would be avoid the same issue.
        /// </remarks>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            #region KeyBindings

            // Keys already handled by a child are left alone, so a binding never fires twice for
            // one press.
            if (e.Handled)
            {
                return;
            }

            foreach (InputBinding ib in InputBindings)
            {
                KeyGesture gesture = ib.Gesture as KeyGesture;

                if (gesture != null)
                {
                    // Modifiers must match exactly. Ctrl+Shift+S does not trigger a Ctrl+S
                    // binding.
                    if ((gesture.Key == e.Key) && (gesture.Modifiers == Keyboard.Modifiers) && ib.Command != null)
                    {
                        // Runs with the binding's command parameter when the command can execute.
                        // Every matching binding runs; the loop does not stop at the first match.
                        if (ib.Command.CanExecute(ib.CommandParameter))
                        {
                            ib.Command.Execute(ib.CommandParameter);
                        }

                        e.Handled = true;
                    }
                }
            }

            #endregion KeyBindings

            #region CommandBindings

            foreach (CommandBinding commandBinding in CommandBindings)
            {
                RoutedCommand routedCommand = commandBinding.Command as RoutedCommand;

                if (routedCommand != null)
                {
                    foreach (InputGesture gesture in routedCommand.InputGestures)
                    {
                        KeyGesture keyGesture = gesture as KeyGesture;

                        if (keyGesture != null)
                        {
                            if ((keyGesture.Key == e.Key) && (keyGesture.Modifiers == Keyboard.Modifiers))
                            {
                                // Executes with this control as the target, so the routed command
                                // is resolved from here through the CommandBindings above.
                                routedCommand.Execute(0, this);
                                e.Handled = true;
                            }
                        }
                    }
                }
            }

            #endregion CommandBindings

            // The base handler still runs after the bindings, even when one of them marked the key
            // as handled.
            base.OnKeyDown(e);
        }

        private void OnIsMapLoadedChanged()
        {
            if (IsMapLoadedChanged != null)
            {
                IsMapLoadedChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// This is the only place that sets IsDirty here; nothing in this class resets it to false.
        /// </summary>
        private void OnCanvasModified(object sender, System.EventArgs e)
        {
            IsDirty = true;
        }

        /// <summary>
        /// Widget visibility is updated before SelectedItemChanged is raised, so subscribers see
        /// widgets that already match the new selection.
        /// </summary>
        private void OnCanvasSelectedItemsChanged(object sender, System.EventArgs e)
        {
            UpdateWidgetsVisibility();
            UpdatePreviewVideoCamera();
        }

        private void UpdatePreviewVideoCamera()
        {
            if (Canvas != null && Canvas.SelectedItems != null)
            {
                // ToList passes subscribers a separate list, so later edits to SelectedItems do
                // not change what they received.
                SelectedItemChanged?.Invoke(this, Canvas.SelectedItems.ToList());
            }
        }

        /// <summary>
        /// A widget edit is routed through the canvas. IsDirty changes only if the canvas raises
        /// Modified in response, which the base OnModified does not do.
        /// </summary>
        private void OnWidgetConfigurationChanged(object sender, System.EventArgs e)
        {
            if (Canvas != null)
            {
                Canvas.OnModified();
            }
        }

        /// <summary>
        /// Initialize this canvas (have it auto load its data from the server for instance).
        /// Called when the map widget is dropped and when a map is loaded.
        /// </summary>
        protected virtual void Initialize()
        {

        }

        /// <summary>
        /// Initialize.
        /// </summary>
        /// <param name="workspace">Workspace.</param>
        protected internal void Initialize(IWorkspace workspace)
        {
            // Must run before the template is applied. OnApplyTemplate and every Update* method
            // pass Workspace on to the designer, tools, widgets and menu items. A null workspace
            // throws here.
            m_workspace = workspace;
            m_proxy = m_workspace.Proxy;
            Initialize();
        }

        protected void UpdateWidgetsVisibility()
        {
            // Widget visibility is left unchanged while there is no canvas or no selection
            // collection.
            if (Canvas is null || Canvas.SelectedItems is null)
            {
                return;
            }
            // Only selected items that are IMapObjectView are counted, and views whose MapObject
            // is null count as views only. With 3 selected elements, 2 of them views and one of
            // those without a map object, views has 2 entries and mapObjects has 1.
            List<IMapObjectView> views = new List<IMapObjectView>();
            List<IMapObject> mapObjects = new List<IMapObject>();

            foreach (FrameworkElement item in Canvas.SelectedItems)
            {

                IMapObjectView view = item as IMapObjectView;
                if (view != null)
                {
                    views.Add(view);

                    IMapObject mapObject = view.MapObject;
                    if (mapObject != null)
                    {
                        mapObjects.Add(mapObject);
                    }
                }
            }

            foreach (MapWidget widget in Widgets)
            {
                // The widget itself decides whether it applies. An empty selection passes two
                // empty lists.
                if (widget.IsSupported(views, mapObjects))
                {
                    widget.Update(views, mapObjects);
                    widget.Visibility = Visibility.Visible;
                }
                else
                {
                    // Update with empty values, so the widget won't be affected by the updates on the canvas.
                    // (note : If update is not called when IsSupported returns false, we miss some updates.)
                    widget.Update(new List<IMapObjectView>(), new List<IMapObject>());
                    widget.Visibility = Visibility.Collapsed;
                }
            }
        }

        #region Designer

        /// <summary>
        /// When overriden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call System.Windows.Controls.Control.ApplyTemplate(). In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The template must contain an EditorDesigner named PART_Designer. Without it, no
            // canvas, toolbar, menu, tool or widget is handed to a designer.
            Designer = Template.FindName("PART_Designer", this) as EditorDesigner;
            if (Designer != null)
            {
                Designer.Initialize(this.Workspace);

                // The surface editor is set up first, so the canvas events are wired before tools
                // and widgets are initialized against this control.
                UpdateSurfaceEditor();
                Designer.SurfaceEditorOverlay = CanvasOverlay;
                UpdateToolbarItems();
                UpdateMenuItems();
                UpdateToolCategories();
                UpdateWidgets();

                Binding titleBinding = new Binding()
                {
                    Source = this,
                    Path = new PropertyPath(TitleProperty.Name)
                };

                // The designer's title follows Title through the binding; it is not copied once.
                Designer.SetBinding(Lantedor.Platform.Windows.Controls.Designer.TitleProperty, titleBinding);

                // Event subscriptions
                SelectedItemChanged += Designer.OnSelectedItemChanged;
            }
        }

        /// <summary>
        /// Canvas has no change callback, so these handlers follow a new Canvas only when
        /// UpdateSurfaceEditor is called again.
        /// </summary>
        private void SubscribeSurfaceEditor()
        {
            if (Canvas != null)
            {
                Canvas.SelectedItemsChanged += OnCanvasSelectedItemsChanged;
                Canvas.Modified += OnCanvasModified;
            }
        }

        private void UnsubscribeSurfaceEditor()
        {
            if (Canvas != null)
            {
                Canvas.SelectedItemsChanged -= OnCanvasSelectedItemsChanged;
                Canvas.Modified -= OnCanvasModified;
            }
        }

        /// <summary>
        /// Updates the Surface Editor.
        /// </summary>
        protected void UpdateSurfaceEditor()
        {
            if (Designer != null)
            {
                Designer.SurfaceEditor = new DesignerEditorCanvas() { Content = Canvas };

                // Removing the handlers before adding them means repeated calls keep exactly one
                // subscription per handler on the same canvas.
                UnsubscribeSurfaceEditor();
                SubscribeSurfaceEditor();
            }
        }

        /// <summary>
        /// Update toolbar items.
        /// </summary>
        protected void UpdateToolbarItems()
        {
            if (Designer == null)
            {
                return;
            }

            // Cleared first, like the tool categories, so a repeated call does not duplicate items.
            Designer.ToolbarItems.Clear();

            foreach (MapToolbarItem mapToolbarItem in ToolbarItems)
            {
                // Each item is initialized with the workspace before it is wrapped for the
                // designer.
                mapToolbarItem.Initialize(Workspace, this);

                EditorDesignerToolbarItem toolBarItem = new EditorDesignerToolbarItem() { Content = mapToolbarItem };

                Designer.ToolbarItems.Add(toolBarItem);
            }
        }

        /// <summary>
        /// Update menu items.
        /// </summary>
        protected void UpdateMenuItems()
        {
            if (Designer == null)
            {
                return;
            }

            // Only top-level items are added to the designer menu. Nested MapMenuItem entries are
            // initialized through UpdateMenuItem but stay under their parent. Cleared first, so a
            // repeated call does not add the same items twice.
            Designer.MenuItems.Clear();
            foreach (MenuItem item in m_menuItems)
            {
                if (item is MapMenuItem)
                {
                    (item as MapMenuItem).Initialize(Workspace, this);
                }

                Designer.MenuItems.Add(item);

                foreach (var child in item.Items)
                {
                    UpdateMenuItem(child as MenuItem, item);
                }
            }
        }

        /// <summary>
        /// Walks the menu tree depth first. Children that are not MenuItem (separators, plain
        /// content) become null and are skipped by the guard.
        /// </summary>
        protected void UpdateMenuItem(MenuItem item, MenuItem parent)
        {
            if (item == null || parent == null)
            {
                return;
            }

            if (item is MapMenuItem)
            {
                (item as MapMenuItem).Initialize(Workspace, this);
            }

            foreach (var child in item.Items)
            {
                UpdateMenuItem(child as MenuItem, item);
            }
        }

        /// <summary>
        /// Update tool categories.
        /// </summary>
        protected void UpdateToolCategories()
        {
            if (Designer != null)
            {
                // Categories are rebuilt from scratch each time. Unavailable tools are left out of
                // the designer entirely.
                Designer.ToolCategories.Clear();

                foreach (MapEditorToolCategory toolCategory in ToolCategories)
                {
                    EditorDesignerToolCategory developerToolCategory = new EditorDesignerToolCategory() { Title = toolCategory.Title };

                    foreach (MapEditorTool tool in toolCategory.Tools)
                    {
                        if (tool.IsAvailable)
                        {
                            tool.Initialize(Workspace, this);

                            // Keeps the tool in its own variable for the handler. Only a change to
                            // selected updates SelectedTool; deselecting a tool does not clear it.
                            var toolInstance = tool;

                            tool.IsSelectedChanged += (sender, args) =>
                            {
                                if (toolInstance.IsSelected)
                                {
                                    SelectedTool = toolInstance;
                                }
                            };

                            developerToolCategory.Tools.Add(new EditorDesignerTool() { Content = tool });
                        }
                    }

                    Designer.ToolCategories.Add(developerToolCategory);
                }
            }
        }

        /// <summary>
        /// Update widgets.
        /// </summary>
        protected void UpdateWidgets()
        {
            if (Designer != null)
            {
                Designer.Widgets.Clear();

                foreach (MapWidget widget in Widgets)
                {
                    widget.Initialize(Workspace, this);

                    widget.ConfigurationChanged += OnWidgetConfigurationChanged;

                    // Widgets start collapsed and appear only when UpdateWidgetsVisibility finds
                    // them supported by a selection.
                    widget.Visibility = Visibility.Collapsed;

                    EditorDesignerWidget editorWidget = new Lantedor.Platform.Maps.Editor.Widgets.EditorDesignerWidget() { Title = widget.Title, Content = widget };

                    // The wrapper's Visibility is bound to the widget's. Collapsing the widget
                    // also hides the wrapper with its title.
                    Binding visibilityBinding = new Binding()
                    {
                        Source = widget,
                        Path = new PropertyPath(UIElement.VisibilityProperty.Name)
                    };

                    editorWidget.SetBinding(UIElement.VisibilityProperty, visibilityBinding);

                    Designer.Widgets.Add(editorWidget);
                }
            }
        }

        #endregion Designer

        #endregion Methods
    }
}
