using System.Windows;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Maps.Designer.ToolbarItems;
using Lantedor.Platform.Maps.Designer.Tools;
using Lantedor.Platform.Maps.Designer.Tools.Categories;
using Lantedor.Platform.Maps.Designer.Widgets;
using Lantedor.Platform.Windows.Controls;
using Lantedor.Platform.Windows.Controls.ToolbarItems;
using Lantedor.Platform.Windows.Controls.Tools;
using Lantedor.Platform.Windows.Controls.Tools.Categories;
using Lantedor.Platform.Windows.Controls.Widgets;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Data;

namespace Lantedor.Platform.Maps.Designer
{
    /// <summary>
    /// Represents the map designer.
    /// </summary>
    public class MapDesigner : Control, IDisposable
    {
        #region Dependency Property

        /// <summary>
        /// The <i>IsDirty</i> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsDirtyProperty =
            DependencyProperty.Register("IsDirty", typeof(bool), typeof(MapDesigner));

        /// <summary>
        /// The <i>IsMapLoaded</i> dependency property's name.
        /// </summary>
        public static readonly DependencyProperty IsMapLoadedProperty =
            DependencyProperty.Register("IsMapLoaded", typeof(bool), typeof(MapDesigner), new PropertyMetadata(false, OnPropertyIsMapLoaded));

        /// <summary>
        /// The <i>SelectedTool</i> dependency property's name.
        /// </summary>
        public static readonly DependencyProperty SelectedToolProperty =
            DependencyProperty.Register("SelectedTool", typeof(MapTool), typeof(MapDesigner), new PropertyMetadata(null, OnPropertySelectedToolChanged));

        /// <summary>
        /// The <i>Title</i> dependency property's name.
        /// </summary>
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(MapDesigner));
        #endregion

        #region Variables

        /// <summary>
        /// Toolbar items' collection of the map designer.
        /// </summary>
        private readonly ObservableCollection<MapToolbarItem> m_toolbarItems = new ObservableCollection<MapToolbarItem>();

        /// <summary>
        /// Menu items' collection of the map designer.
        /// </summary>
        private readonly ObservableCollection<MenuItem> m_menuItems = new ObservableCollection<MenuItem>();

        /// <summary>
        /// Tool categories' collection of the map designer.
        /// </summary>
        private readonly ObservableCollection<MapToolCategory> m_toolCategories = new ObservableCollection<MapToolCategory>();

        /// <summary>
        /// Widgets' collection of the map designer.
        /// </summary>
        private readonly ObservableCollection<MapWidget> m_widgets = new ObservableCollection<MapWidget>();

        /// <summary>
        /// Datastore proxy.
        /// </summary>
        private IDatastoreProxy m_proxy;

        /// <summary>
        /// Epsilon workspace.
        /// </summary>
        private IWorkspace m_workspace;
        #endregion

        #region Properties

        /// <summary>
        /// IsDirty is a proxy for the <i>IsDirty</i> dependency property.
        /// </summary>
        public bool IsDirty
        {
            get => (bool)GetValue(IsDirtyProperty);
            set => SetValue(IsDirtyProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the map is loaded.
        /// </summary>
        public bool IsMapLoaded
        {
            get => (bool)GetValue(IsMapLoadedProperty);
            set => SetValue(IsMapLoadedProperty, value);
        }

        /// <summary>
        /// Wrapped designer.
        /// </summary>
        public Lantedor.Platform.Windows.Controls.Designer Designer { get; private set; }

        /// <summary>
        /// Datastore proxy.
        /// </summary>
        public IDatastoreProxy Proxy => m_proxy;

        /// <summary>
        /// Selected tool.
        /// </summary>
        public MapTool SelectedTool
        {
            get => (MapTool)GetValue(SelectedToolProperty);
            set => SetValue(SelectedToolProperty, value);
        }

        /// <summary>
        /// Title of the map.
        /// </summary>
        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        private string m_title = string.Empty;
        #endregion

        #region Collections

        /// <summary>
        /// Toolbar items' collection of the map designer.
        /// </summary>
        public ObservableCollection<MapToolbarItem> ToolbarItems => m_toolbarItems;

        /// <summary>
        /// Menu items' collection of the map designer.
        /// </summary>
        public ObservableCollection<MenuItem> MenuItems => m_menuItems;

        /// <summary>
        /// Tool categories' collection of the map designer.
        /// </summary>
        public ObservableCollection<MapToolCategory> ToolCategories => m_toolCategories;

        /// <summary>
        /// Widgets' collection of the map designer.
        /// </summary>
        public ObservableCollection<MapWidget> Widgets => m_widgets;

        /// <summary>
        /// Epsilon workspace.
        /// </summary>
        public IWorkspace Workspace => m_workspace;
        #endregion

        #region Events

        /// <summary>
        /// Event raised when the map is loaded.
        /// </summary>
        public event EventHandler<EventArgs> IsMapLoadedChanged;
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes static members of the <see cref="MapDesigner"/> class.
        /// </summary>
        static MapDesigner()
        {
            // Points the default style key at this type so WPF looks up the MapDesigner style from
            // the theme. Without it the template holding PART_Designer is never applied.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MapDesigner), new FrameworkPropertyMetadata(typeof(MapDesigner)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MapDesigner"/> class.
        /// </summary>
        public MapDesigner()
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// Releases all resources used by this instance.
        /// </summary>
        /// <filterpriority>2</filterpriority>
        public void Dispose()
        {
            Dispose(true);
            // The finalizer path releases nothing, so once the hosted items are disposed there is
            // no work left for it.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged resources;
        /// <c>false</c> to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Only the managed path does work. The finalizer path must not touch the hosted items,
            // because they may already have been finalized.
            if (disposing)
            {
                foreach (MapToolbarItem toolbarItem in m_toolbarItems)
                {
                    toolbarItem.Dispose();
                }

                foreach (MenuItem menuItem in m_menuItems)
                {
                    // Menu items are plain MenuItem objects. Only those that are MapMenuItem own
                    // resources to release.
                    if (menuItem is MapMenuItem)
                    {
                        ((MapMenuItem)menuItem).Dispose();
                    }
                }

                foreach (MapToolCategory toolCategory in m_toolCategories)
                {
                    toolCategory.Dispose();
                }

                foreach (MapWidget widget in m_widgets)
                {
                    widget.Dispose();
                }
            }
        }

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the
        /// <see cref="MapDesigner"/> is reclaimed by garbage collection.
        /// </summary>
        ~MapDesigner()
        {
            Dispose(false);
        }

        /// <summary>
        /// <i>IsMapLoaded</i> notification callback.
        /// </summary>
        /// <param name="d"><i>MapDesigner</i> object.</param>
        /// <param name="e">Dependency property changed event arguments.</param>
        private static void OnPropertyIsMapLoaded(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var designer = d as MapDesigner;

            if (designer != null)
            {
                designer.OnIsMapLoadedChanged();
            }
        }

        /// <summary>
        /// <i>SelectedTool</i> notification callback.
        /// </summary>
        /// <param name="d"><i>MapDesigner</i> object.</param>
        /// <param name="e">Dependency property changed event arguments.</param>
        private static void OnPropertySelectedToolChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var designer = d as MapDesigner;

            if (designer != null)
            {
                designer.OnSelectedToolChanged();
            }
        }

        /// <summary>
        /// Builds the control's visual tree.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The template must contain an element named PART_Designer of the Designer type.
            // Otherwise Designer stays null and every Update method below returns without doing
            // anything.
            Designer = Template.FindName("PART_Designer", this) as Lantedor.Platform.Windows.Controls.Designer;

            if (Designer != null)
            {
                // Workspace is whatever Initialize(IWorkspace) stored. If that has not run before
                // the template is applied, the designer and every item below are initialized with
                // null.
                Designer.Initialize(Workspace);

                // Items reach the wrapped designer only through these calls. Items added to the
                // collections after the template is applied stay hidden until an Update method
                // runs again.
                UpdateToolbarItems();
                UpdateMenuItems();
                UpdateToolCategories();
                UpdateWidgets();

                // Makes the wrapped designer's title follow this control's Title dependency
                // property.
                Binding titleBinding = new Binding
                {
                    Source = this,
                    Path = new PropertyPath(TitleProperty.Name)
                };

                Designer.SetBinding(Lantedor.Platform.Windows.Controls.Designer.TitleProperty, titleBinding);
            }
        }

        /// <summary>
        /// Raises the <see cref="IsMapLoadedChanged"/> event.
        /// </summary>
        private void OnIsMapLoadedChanged()
        {
            if (IsMapLoadedChanged != null)
            {
                IsMapLoadedChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Called when the <see cref="SelectedTool"/> changed.
        /// </summary>
        private void OnSelectedToolChanged()
        {
            foreach (MapToolCategory category in ToolCategories)
            {
                foreach (MapTool tool in category.Tools)
                {
                    // Every tool in every category, available or not, is compared with
                    // SelectedTool. Only a tool equal to it stays selected, and a null
                    // SelectedTool deselects them all.
                    tool.IsSelected = tool.Equals(SelectedTool);
                }
            }
        }

        /// <summary>
        /// Initializes the map designer.
        /// </summary>
        protected virtual void Initialize()
        {
        }

        /// <summary>
        /// Initializes the map designer.
        /// </summary>
        /// <param name="workspace">Epsilon workspace.</param>
        protected internal void Initialize(IWorkspace workspace)
        {
            // The workspace and proxy are stored before the virtual Initialize runs, so overrides
            // can rely on Workspace and Proxy. A null workspace throws when its proxy is read.
            m_workspace = workspace;

            m_proxy = m_workspace.Proxy;

            Initialize();
        }

        /// <summary>
        /// Updates the toolbar items.
        /// </summary>
        protected void UpdateToolbarItems()
        {
            if (Designer == null)
            {
                return;
            }

            // Each toolbar item is initialized with no owner and wrapped in a DesignerToolbarItem.
            // Designer.ToolbarItems is cleared first, so a repeated call rebuilds the wrappers
            // instead of appending them.
            Designer.ToolbarItems.Clear();

            foreach (MapToolbarItem mapToolbarItem in ToolbarItems)
            {
                mapToolbarItem.Initialize(Workspace, null);
                var toolbarItem = new DesignerToolbarItem
                {
                    Content = mapToolbarItem
                };

                Designer.ToolbarItems.Add(toolbarItem);
            }
        }

        /// <summary>
        /// Updates the menu items.
        /// </summary>
        protected void UpdateMenuItems()
        {
            if (Designer == null)
            {
                return;
            }

            Designer.MenuItems.Clear();

            foreach (MenuItem menuItem in m_menuItems)
            {
                // Menu items are added as they are, without a wrapper. As with toolbar items, the
                // target collection is cleared first.
                Designer.MenuItems.Add(menuItem);

                foreach (var subItem in menuItem.Items)
                {
                    UpdateMenuItem(subItem as MenuItem, menuItem);
                }
            }
        }

        /// <summary>
        /// Updates the menu item.
        /// </summary>
        protected void UpdateMenuItem(MenuItem item, MenuItem parent)
        {
            // Sub-items that are not MenuItem arrive here as null, which ends the walk for that
            // branch.
            if (item == null || parent == null)
            {
                return;
            }

            foreach (var subItem in item.Items)
            {
                UpdateMenuItem(subItem as MenuItem, item);
            }
        }

        /// <summary>
        /// Updates the tool categories.
        /// </summary>
        protected void UpdateToolCategories()
        {
            if (Designer == null)
            {
                return;
            }

            // Cleared first so that a repeated call rebuilds the categories instead of appending
            // them.
            Designer.ToolCategories.Clear();

            foreach (MapToolCategory mapToolCategory in ToolCategories)
            {
                var toolCategory = new DesignerToolCategory
                {
                    Title = mapToolCategory.Title,
                };

                foreach (MapTool mapTool in mapToolCategory.Tools)
                {
                    // Unavailable tools are not initialized, subscribed or shown. The category is
                    // still added even if no tool in it is available.
                    if (mapTool.IsAvailable)
                    {
                        mapTool.Initialize(Workspace, this);
                        var toolInstance = mapTool;
                        // Only selection is forwarded: a tool that becomes selected becomes
                        // SelectedTool, whose callback then clears IsSelected on all other tools.
                        // Deselection is ignored here, so that clearing does not feed back into
                        // SelectedTool.
                        mapTool.IsSelectedChanged += (s, e) =>
                        {
                            if (toolInstance.IsSelected)
                            {
                                SelectedTool = toolInstance;
                            }
                        };

                        toolCategory.Tools.Add(new DesignerTool { Content = mapTool });
                    }
                }

                Designer.ToolCategories.Add(toolCategory);
            }
        }

        /// <summary>
        /// Updates the widgets.
        /// </summary>
        protected void UpdateWidgets()
        {
            if (Designer == null)
            {
                return;
            }

            // Cleared first, like the tool categories, so a repeated call does not duplicate
            // widgets.
            Designer.Widgets.Clear();

            foreach (MapWidget mapWidget in Widgets)
            {
                // Widgets start collapsed. The wrapper's Visibility is bound to the widget's, so
                // making the widget visible also shows its host in the designer.
                mapWidget.Visibility = Visibility.Collapsed;

                var widget = new DesignerWidget
                {
                    Title = mapWidget.Title,
                    Content = mapWidget,
                };

                var widgetBinding = new Binding
                {
                    Source = mapWidget,
                    Path = new PropertyPath(VisibilityProperty.Name)
                };

                widget.SetBinding(VisibilityProperty, widgetBinding);

                Designer.Widgets.Add(widget);
            }
        }

        #endregion
    }
}
