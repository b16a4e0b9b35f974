namespace Lantedor.Synergis.Tiles
{
    using Lantedor.Interop.PInvoke;
    using Lantedor.Platform.Windows.Controls.Overlay;
    using Lantedor.Synergis.Common.Interfaces.Components;
    using Lantedor.Synergis.Common.Interfaces.Tiles;
    using Lantedor.Windows.Data.Converters;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Interop;
    using System.Windows.Media;
    using System.Windows.Threading;

    /// <summary>
    /// The <see cref="TilePluginContentPresenter"/> class wraps the ITilePluginView with additionnal logic (support, availibility)
    /// </summary>
    [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Ignore.")]
    public sealed class TilePluginContentPresenter : ContentPresenter
    {
        #region Fields

        /// <summary>
        /// Read-only dependency property, so Hwnd can only change from inside this class through
        /// the key.
        /// </summary>
        private static readonly DependencyPropertyKey HwndPropertyKey = DependencyProperty.RegisterReadOnly("Hwnd", typeof(IntPtr), typeof(TilePluginContentPresenter), new PropertyMetadata(IntPtr.Zero));
        public static readonly DependencyProperty HwndProperty = HwndPropertyKey.DependencyProperty;
        /// <summary>
        /// Each change of IsAvailable runs UpdateAvailability(true), which replays or clears the
        /// plug-in context.
        /// </summary>
        public static readonly DependencyProperty IsAvailableProperty = DependencyProperty.Register("IsAvailable", typeof(bool), typeof(TilePluginContentPresenter), new PropertyMetadata(false, OnPropertyIsAvailableChanged));
        public static readonly DependencyProperty IsSupportedProperty = DependencyProperty.Register("IsSupported", typeof(bool), typeof(TilePluginContentPresenter), new PropertyMetadata(false));

        /// <summary>
        /// Held weakly so this presenter does not keep its owner alive; the owner is used only for
        /// overlay redraws on resize.
        /// </summary>
        private readonly WeakReference<Visual> m_owner;
        private readonly ITileViewer m_plugin;
        private readonly ITileViewerView m_view;
        private readonly IExternalTileViewerView m_externalView;
        private ITilePluginContext m_context = TilePluginContext.Empty;

        #endregion

        /// <summary>
        /// Returns a boolean indicating whether the plugin forces in process output.
        /// </summary>
        public bool ForceInProcess { get; set; }

        /// <summary>
        /// Gets the ptr representing the underlying plugin window handle.
        /// </summary>
        public IntPtr Hwnd
        {
            get { return (IntPtr)GetValue(HwndProperty); }
            private set { SetValue(HwndPropertyKey, value); }
        }

        /// <summary>
        /// Gets a boolean indicating if the plugin is available in the context.
        /// </summary>
        public bool IsAvailable => (bool)GetValue(IsAvailableProperty);

        /// <summary>
        /// Gets a bool indicating if the plugin is supported in the context.
        /// </summary>
        public bool IsSupported { get { return (bool)GetValue(IsSupportedProperty); } set { SetValue(IsSupportedProperty, value); } }

        /// <summary>
        /// Gets the plugin view placement.
        /// </summary>
        public TileViewPlacement Placement { get; private set; }

        /// <summary>
        /// Gets the plugin component.
        /// </summary>
        public ITileViewer Plugin { get { return m_plugin; } }

        /// <summary>
        /// Gets a boolean indicating if the window redraw should be done on resize (and only once the resizing is complete).
        /// </summary>
        public bool ResizeRedraw { get; private set; }

        /// <summary>
        /// Gets a boolean indicating if the view uses per pixel opacity.
        /// </summary>
        public bool UsesPerPixelOpacity { get; private set; }

        /// <summary>
        /// Gets the plugin view.
        /// </summary>
        public ITileViewerView View { get { return m_view; } }

        #region Events

        /// <summary>
        /// Raised when the underlying plugin window handle changes.
        /// </summary>
        public event PropertyChangedCallback HwndChanged;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TilePluginContentPresenter"/> class.
        /// </summary>
        /// <param name="plugin">The <see cref="ITileViewer"/> </param>
        /// <param name="view">The <see cref="ITileViewerView"/> </param>
        /// <param name="forceInProcess">A boolean indicating whether the plugin forces in process output.</param>
        /// <param name="owner">
        /// The owner of this <see cref="TilePluginContentPresenter"/> that will be redrawn when
        /// the size of this <see cref="TilePluginContentPresenter"/> changes.
        /// </param>
        public TilePluginContentPresenter(ITileViewer plugin, ITileViewerView view, bool forceInProcess, Visual owner)
        {
            m_owner = new WeakReference<Visual>(owner);
            m_plugin = plugin;
            m_view = view;
            Placement = m_view.Placement;
            ForceInProcess = forceInProcess;

            IsVisibleChanged += OnIsVisibleChanged;

            // Without this binding IsAvailable keeps its default of false, so the presenter starts
            // collapsed.
            if (m_view is UIElement)
            {
                // IsAvailable becomes true only when the plug-in reports IsAvailable and this
                // presenter's IsSupported is true.
                var availabilityBinding = new MultiBinding { Converter = new AndMultiValueConverter() };
                var isAvailableBinding = new Binding
                {
                    Source = plugin,
                    Path = new PropertyPath(ComponentBase.IsAvailableProperty.Name)
                };

                var isSupportedBinding = new Binding
                {
                    Source = this,
                    Path = new PropertyPath(IsSupportedProperty.Name)
                };

                availabilityBinding.Bindings.Add(isAvailableBinding);
                availabilityBinding.Bindings.Add(isSupportedBinding);

                SetBinding(IsAvailableProperty, availabilityBinding);
            }

            // Hwnd is still zero here, so this call only sets Visibility and pushes the current
            // (initially empty) context into the view.
            UpdateAvailability(true);

            if (m_view is IExternalTileViewerView externalView)
            {
                m_externalView = externalView;
                // Copied once; setting ForceInProcess later does not reach the external view.
                m_externalView.ForceInProcess = forceInProcess;
            }

            var externalViewEnabled = TilePluginConfiguration.Current.IsExternalProcessEnabled;
            // A separate native window is used only when the configuration allows it, the view
            // supports it and in-process output is not forced.
            if (externalViewEnabled && m_externalView != null && m_externalView.IsExternalViewEnabled && forceInProcess == false)
            {
                ResizeRedraw = m_externalView.ResizeRedraw;
                UsesPerPixelOpacity = m_externalView.UsesPerPixelOpacity;

                if (m_externalView.CreateWindowHost)
                {
                    // The window is created at 320x240 off-screen; UpdateAvailability decides when
                    // it is shown.
                    var parameters = new HwndSourceParameters("TilePluginWnd", 320, 240);

                    parameters.PositionX = -1000;
                    parameters.PositionY = -1000;

                    parameters.UsesPerPixelOpacity = false;
                    parameters.ExtendedWindowStyle |= 0x00040000; // WS_EX_APPWINDOW

                    var source = new HwndSource(parameters);
                    // The cast throws InvalidCastException if the view is not a UIElement.
                    var border = new Border { Child = (UIElement)view };

                    source.RootVisual = border;

                    // Set during construction, so HwndChanged is not raised for this handle.
                    Hwnd = source.Handle;
                }
                else
                {
                    Hwnd = m_externalView.Hwnd;
                    m_externalView.HwndChanged += OnExternalViewHwndChanged;
                }

                // The view draws in its own window; only its overlay is hosted in this element's
                // visual tree.
                Content = m_externalView.Overlay;
            }
            else
            {
                // In-process views are hosted directly as Content and always use per-pixel
                // opacity.
                UsesPerPixelOpacity = true;
                Content = view;
            }
        }

        #endregion

        /// <summary>
        /// Draws the content of the tile to the image.
        /// </summary>
        public void DrawToImage(DrawingContext dc, Size size)
        {
            DrawToImage(dc, size, true);
        }

        /// <summary>
        /// Draws the content of the tile to the image.
        /// </summary>
        internal void DrawToImage(DrawingContext dc, Size size, bool enforcePrivilege)
        {
            // Only views implementing ISafeSnapshotSupport receive enforcePrivilege; other views
            // ignore it. The public overload always passes true.
            if (m_view is ISafeSnapshotSupport supportMemCard)
            {
                supportMemCard.DrawToImage(dc, size, enforcePrivilege);
                return;
            }

            m_view.DrawToImage(dc, size);
        }

        public void PreUpdate()
        {
            m_view.PreUpdate();
        }

        /// <inheritdoc />
        public override string ToString()
        {
            var type = GetType();
            var viewString = "{null}";

            if (m_view != null)
            {
                viewString = m_view.ToString();
            }

            return string.Format("{0} ({1})", type.Name, viewString);
        }

        public void Update(ITilePluginContext context)
        {
            // Stored so UpdateAvailability(true) can replay this context when the plug-in becomes
            // available again.
            m_context = context;
            m_view.Update(context);

            // Passes false because Update is also called from UpdateAvailability(true); passing
            // true would recurse without end.
            UpdateAvailability(false);
        }

        #region Non-Public Methods

        private void Clear()
        {
            // After a Clear the earlier context is gone, so a later return to availability pushes
            // the empty context until the next Update.
            m_context = TilePluginContext.Empty;
            m_view.Update(TilePluginContext.Empty);
        }

        private void OnIsAvailableChanged()
        {
            UpdateAvailability(true);
        }

        internal void UpdateAvailability(bool updateContext)
        {
            bool show = false;

            if (IsAvailable)
            {
                Visibility = Visibility.Visible;
                // IsVisible also reflects ancestors, so the native window is shown only when the
                // element is actually on screen.
                show = IsVisible;

                if (updateContext)
                {
                    Update(m_context);
                }
            }
            else
            {
                Visibility = Visibility.Collapsed;

                if (updateContext)
                {
                    Clear();
                }
            }

            // With no native window, WPF Visibility alone controls what is seen.
            var hwnd = Hwnd;
            if (hwnd == IntPtr.Zero)
            {
                return;
            }

            if (show)
            {
                // Showing is queued at Render priority, while hiding below runs at once.
                void action() => WindowsAPI.ShowWindow(hwnd, 4u); // SW_SHOWNOACTIVATE
                Dispatcher.BeginInvoke(DispatcherPriority.Render, (Action)action);
            }
            else
            {
                WindowsAPI.ShowWindow(hwnd, (uint)WndShowCmd.SW_HIDE);
            }
        }

        /// <summary>
        /// Static dependency property callback; forwards the change to the instance.
        /// </summary>
        private static void OnPropertyIsAvailableChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is TilePluginContentPresenter presenter)
            {
                presenter.OnIsAvailableChanged();
            }
        }

        private void OnExternalViewHwndChanged(object sender, EventArgs e)
        {
            UsesPerPixelOpacity = m_externalView.UsesPerPixelOpacity;

            // The old handle is captured before overwriting so the event carries both values.
            var oldValue = Hwnd;
            Hwnd = m_externalView.Hwnd;

            var handler = HwndChanged;
            // Raised on every external notification, even when the handle did not change.
            handler?.Invoke(this, new DependencyPropertyChangedEventArgs(HwndProperty, oldValue, Hwnd));

            // Passes false so the new window is shown or hidden without changing the view's
            // context.
            UpdateAvailability(false);
        }

        /// <summary>
        /// Invoked when the visiblity of this element changes.
        /// </summary>
        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Deferred to the dispatcher; IsVisible is read when the queued call runs, not when
            // the event fired.
            Dispatcher.BeginInvoke(new Action(() => UpdateAvailability(false)));
        }

        /// <summary>
        /// raised when the size of the underlying visual when change.  
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);

            // Only external views need the owner's overlay adorners redrawn, and the owner may
            // already have been collected.
            if (m_externalView != null && m_owner.TryGetTarget(out Visual visual))
            {
                OverlayAdornerLayerManager.Redraw(visual);
            }
        }
        #endregion
    }
}
