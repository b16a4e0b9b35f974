using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using Lantedor.Epsilon.Common.Interfaces.Monitors;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Resources;


using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Common.Interfaces.Components;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using Lantedor.Windows.Controls;
using Lantedor.Workspace.Components;

namespace Lantedor.Synergis.Tiles
{
    /// <summary>
    /// Dashboard tile
    /// </summary>
    public partial class Dashboard : TilePluginsContainer, ITileProperty
    {
        /// <summary>
        /// Holds the viewers in ascending Priority order. Views are created lazily in m_views, only
        /// for viewers that have been supported at least once.
        /// </summary>
        private readonly List<IDashboardViewer>                           m_plugins = new List<IDashboardViewer>();
        private readonly Dictionary<IDashboardViewer, IDashboardViewerView> m_views   = new Dictionary<IDashboardViewer, IDashboardViewerView>();
        private bool m_arePluginsLoaded;


        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public Dashboard()
        {
            InitializeComponent();

            // In security center compact theme we should hide the borders and fix position
            if (FeatureAvailabilityManager.IsSecurityCenterCompact)
            {
                m_masterBorder.Background = null;
                // The 6-unit top margin replaces the spacing the border background gave in the
                // standard theme.
                m_stack.Margin = new Thickness(0, 6, 0, 0);

            }
        }

        #endregion

        #region Base class Overrides

        /// <summary>
        /// Dispose of the unmanaged items when disposing.
        /// </summary>
        /// <param name="disposing">Used to identify if we are disposing or finalizing.</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                // Dispose of all the plugins
                if (m_arePluginsLoaded)
                {
                    // RemovePlugin changes only m_views and the stack, never m_plugins, so this
                    // enumeration stays valid. The list is cleared only after the loop.
                    foreach (IDashboardViewer plugin in m_plugins)
                    {
                        // Every loaded plugin is disposed, including those whose view was never
                        // created.
                        RemovePlugin(plugin);
                    }
                }

                m_plugins.Clear();
            }
        }

        /// <summary>
        /// Called when the <see cref="DataContext"/> has changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event arguments.</param>
        void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A monitor context without a canvas keeps the current Layout. Only a non-monitor
            // DataContext clears it.
            if (e.NewValue is IMonitorContext context)
            {
                if (context["canvas"] is ITileCanvasContext canvasContext)
                {
                    // The one-way binding makes Layout follow the canvas's displayed layout, and
                    // each change reaches OnLayoutChanged, which re-applies the content.
                    Binding displayedLayoutBinding = new Binding
                    {
                        Source = canvasContext,
                        Path = new PropertyPath(TileCanvasContext.DisplayedLayoutProperty),
                        Mode = BindingMode.OneWay
                    };

                    SetBinding(LayoutProperty, displayedLayoutBinding);
                }
            }
            else
            {
                this.Layout = null;
            }

            // Refresh the content
            ApplyContent();
        }

        #endregion

        #region ITilePlugin Members

       /// <summary>Initializes the tile with the functionality of the service.</summary>
        /// <param name="workspace">The designated workspace.</param>
        public override void Initialize(IWorkspace workspace)
        {
            base.Initialize(workspace);
            DataContextChanged += OnDataContextChanged;

            LoadPlugins();
        }

        /// <summary>Create the view</summary>
        /// <returns>The graphical presentation of this plugin</returns>
        public virtual UIElement CreateView()
        {
            // The tile is its own view, and the same instance is returned on every call.
            return this;
        }

        /// <summary>Gets a value indicating whether this plug-in is available.</summary>
        /// <param name="context">The plugin context.</param>
        /// <returns>True if available</returns>
        public bool IsSupported(ITilePluginContext context)
        {
            // The dashboard accepts every context. Per-viewer filtering happens in ApplyContent.
            return true;
        }

        /// <summary>Updates this instance based on the selected element</summary>
        /// <param name="context">The tile plugin context</param>
        public void Update(ITilePluginContext context)
        {

        }

        /// <summary>
        /// Creates the binding for the <see cref="TilePluginsContainer.SelectedContent"/> property.
        /// </summary>
        /// <returns>The binding expression</returns>
        protected override BindingExpressionBase BindSelectedContent()
        {
            MultiBinding multibinding = new MultiBinding
            {
                Converter = new SelectedContentMultiConverter(),
                Mode = BindingMode.OneWay
            };

            // Without a Layout the multibinding has no child bindings, and the converter yields
            // null.
            if (null != Layout)
            {
                Binding binding = new Binding
                {
                    Source = Layout,
                    Mode = BindingMode.OneWay,
                    Path = new PropertyPath(TileLayout.SelectedContentProperty)
                };
                multibinding.Bindings.Add(binding);
            }

            return SetBinding(SelectedContentProperty, multibinding);
        }

        /// <summary>
        /// Creates the binding for the <see cref="TilePluginsContainer.SelectedState"/> property.
        /// </summary>
        /// <returns>The binding expression</returns>
        protected override BindingExpressionBase BindSelectedState()
        {
            Binding binding = new Binding();

            if (null != Layout)
            {
                binding.Source = Layout;
                binding.Mode = BindingMode.OneWay;
                binding.Path = new PropertyPath(TileLayout.SelectedStateProperty);
            }

            return SetBinding(SelectedStateProperty, binding);
        }

                #endregion

        #region Visuals show/hide

        /// <summary>
        /// Null views and views that are not FrameworkElements are ignored.
        /// </summary>
        private void ShowStackElement(IDashboardViewerView view)
        {
            if (!(view is FrameworkElement element))
            {
                return;
            }

            element.Visibility = Visibility.Visible;
        }

        private void HideStackElement(IDashboardViewerView view)
        {
            if (!(view is FrameworkElement element))
            {
                return;
            }
            // Collapsed removes the element from the stack's layout so it takes no space, unlike
            // Hidden.
            element.Visibility = Visibility.Collapsed;
        }

        private void AddPlugin(IDashboardViewer plugin)
        {
            if (m_views.ContainsKey(plugin))
            {
                return;
            }

            // A null view leaves no entry in m_views, so CreateView is tried again on the next
            // ApplyContent where the plugin is supported.
            IDashboardViewerView view = plugin.CreateView();
            if (view == null)
            {
                return;
            }

            // A view that is not a FrameworkElement is still recorded and updated but never placed
            // in the stack.
            if (view is FrameworkElement element)
            {
                // The attached priority lets the PriorityStackPanel order children. The 4-unit
                // bottom margin spaces them apart.
                PriorityStackPanel.SetPriority(element, plugin.Priority);
                element.Margin = new Thickness(0, 0, 0, 4);
                m_stack.Children.Add(view as FrameworkElement);
            }

            m_views.Add(plugin, view);
        }

        private void RemovePlugin(IDashboardViewer plugin)
        {
            if (m_views.TryGetValue(plugin, out IDashboardViewerView view))
            {
                m_stack.Children.Remove(view as UIElement);
                m_views.Remove(plugin);
            }

            // The explicit cast throws for a plugin that is not IDisposable. The empty catch
            // absorbs that and any Dispose failure, so one plugin cannot stop the rest from being
            // released.
            try
            {
                ((IDisposable)plugin)?.Dispose();
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region Base class Overrides

        /// <summary>
        /// Applies the tile plugin context on the <see cref="ITileView"/>.
        /// </summary>
        /// <param name="context">The tile plugin context.</param>
        protected override void ApplyContent(ITilePluginContext context)
        {
            // ApplyContent can run from DataContext, layout or selection changes, so the plugins
            // are loaded here if needed.
            EnsurePluginsLoaded();

            foreach (IDashboardViewer plugin in m_plugins)
            {
                // Each viewer is guarded separately, so one failing IsSupported or Update does not
                // stop the others from being shown or hidden.
                try
                {
                    if (plugin.IsSupported(context))
                    {
                        AddPlugin(plugin);
                        if (m_views.TryGetValue(plugin, out IDashboardViewerView view))
                        {
                            view.Update(context);
                        }
                        // The view can be null here when CreateView returned null. The type check
                        // in ShowStackElement ignores it.
                        ShowStackElement(view);
                    }
                    else
                    {
                        // Unsupported views are collapsed rather than removed, so they are reused
                        // when support returns. A viewer that never had a view has nothing to
                        // hide.
                        if (m_views.TryGetValue(plugin, out IDashboardViewerView view))
                        {
                            HideStackElement(view);
                        }
                    }
                }
                catch (Exception e)
                {
                    // Workspace may be null here. Failures are then dropped without tracing.
                    Workspace?.Services.Get<IDiagnosticService>()?.Trace("Error while applying dashboardviewer content", e);
                }
            }
        }
        internal void EnsurePluginsLoaded()
        {
            if (!m_arePluginsLoaded)
            {
                LoadPlugins();
            }
        }

        private void LoadPlugins()
        {
            IDiagnosticService diagnosticService = Workspace?.Services.Get<IDiagnosticService>();

            Stopwatch loadingTimeWatch = new Stopwatch();
            try
            {
                if (diagnosticService != null)
                {
                    diagnosticService.EnterTraceScope("Loading dashboard plugins");
                }

                loadingTimeWatch.Start();

                List<IDashboardViewer> pluginsToLoad = new List<IDashboardViewer>();

                foreach (IComponent builder in Workspace.Components[Components.TileWidgetBuilder])
                {
                    if (builder is IDashboardViewer plugin)
                    {
                        pluginsToLoad.Add(plugin);
                    }
                }

                // Sort the plug-ins by priority

                pluginsToLoad.Sort(delegate (IDashboardViewer first, IDashboardViewer second)
                {
                    // Ascending order puts lower Priority first, so priorities 5, 1, 3 load as 1,
                    // 3, 5. List.Sort is not stable, so equal priorities may come out in any
                    // order.
                    return first.Priority.CompareTo(second.Priority);
                });

                foreach (IDashboardViewer plugin in pluginsToLoad)
                {
                    m_plugins.Add(plugin);
                }
            }
            finally
            {
                // Set even when loading throws, so EnsurePluginsLoaded does not retry and any
                // plugins added before the failure are kept.
                m_arePluginsLoaded = true;
                loadingTimeWatch.Stop();

                if (diagnosticService != null)
                {
                    diagnosticService.TraceFormat("Dashboard plugins loaded (it took {0} ms)", loadingTimeWatch.ElapsedMilliseconds);
                }

                if (diagnosticService != null)
                {
                    diagnosticService.ExitTraceScope();
                }
            }
        }
        /// <summary>
        /// Called when the <see cref="TilePluginsContainer.Layout"/> member has changed.
        /// </summary>
        protected override void OnLayoutChanged()
        {
            base.OnLayoutChanged();
            // Re-applying content makes viewer visibility match the new layout.
            ApplyContent();
        }

        /// <summary>
        /// Called when the <see cref="TilePluginsContainer.SelectedContent"/> property has changed.
        /// </summary>
        /// <param name="oldValue">The old selected content group.</param>
        /// <param name="newValue">The new selected content group.</param>
        protected override void OnSelectedContentChanged(ITileContentGroup oldValue, ITileContentGroup newValue)
        {
            // The old group is detached before the base handler runs and the new one attached
            // after it, so both are never subscribed at once.
            UnsubscribeContent(oldValue);
            base.OnSelectedContentChanged(oldValue, newValue);
            SubscribeContent(newValue);
        }

        /// <summary>
        /// Called when the <see cref="ITileLayout"/> has change.
        /// </summary>
        protected override void OnSelectedContentChanged()
        {
            ApplyContent();
        }

        /// <summary>
        /// Called when the <see cref="ITileLayout"/> has change.
        /// </summary>
        protected override void OnSelectedStateChanged()
        {
            ApplyContent();
        }

        #endregion

        #region SelectedContentMultiConverter nested class

        /// <summary>
        /// Returns the first value that is an ITileContentGroup. It returns null when none is,
        /// which includes unset binding values and an empty values array.
        /// </summary>
        private sealed class SelectedContentMultiConverter : IMultiValueConverter
        {
            public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
            {
                foreach (object value in values)
                {
                    if (value is ITileContentGroup)
                    {
                        return value;
                    }
                }
                return null;
            }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
            {
                // The bindings are one-way, so converting back is never needed.
                throw new NotSupportedException();
            }
        }

        #endregion

        #region ITileProperty Members

        /// <summary>
        /// Gets the data of property tile which represent the data that the host must refresh.
        /// </summary>
        public ITileContentGroup Data
        {
            get;
            set;
        }
        #endregion

        #region ITilePlugin Members

        /// <summary>Gets the header for this plug-in.</summary>
        public string Header => TLanguage.GetString(7902);

        /// <summary>Gets the priority in the tile.</summary>
        public int Priority => 0;

        /// <summary>Gets the bool which indicates if this plugin is available in this host.</summary>
        public bool IsAvailable => true;
        /// <summary>Gets a value indicating whether this can force selection.</summary>
        /// <value><c>true</c> if this can force selection; otherwise, <c>false</c>.</value>
        public bool CanForceSelection => false;

        /// <summary>Gets the width required for this plugin.</summary>
        public double FixedWidth => 198.0;



        #endregion
    }
}
