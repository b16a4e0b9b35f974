using Lantedor.Directory.Proxy;
using Lantedor.Epsilon.Common.Interfaces.Monitors;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Configuration.ApplicationSettings;
using Lantedor.Synergis.Windows.Data;
using Lantedor.Workspace.SharedComponents;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using SynergisDir = Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Base class for workspace shared components.
    /// </summary>
    public abstract class SharedComponent : UserControl, ISharedComponent, Lantedor.Workspace.IWorkspaceExtension, IDisposable
    {
        /// <summary>
        /// Identifies the <see cref="IsInUse"/> property key.
        /// </summary>
        public static readonly DependencyPropertyKey IsInUsePropertyKey = DependencyProperty.RegisterReadOnly("IsInUse", typeof(bool), typeof(SharedComponent), new PropertyMetadata(false, OnPropertyIsInUseChanged));

        /// <summary>
        /// The presenter that hosts the UI of this component.
        /// </summary>
        protected ContentPresenter m_presenter;
        private bool m_firstCall = true;
        /// <summary>
        /// Gets the component name.
        /// </summary>
        /// <value>
        /// The component name.
        /// </value>
        public abstract string ComponentName { get; }

        /// <summary>
        /// Gets the underlying entity type.
        /// </summary>
        /// <value>
        /// The underlying entity type.
        /// </value>
        public abstract Guid Type { get; }

        /// <summary>
        /// Gets the unique identifier.
        /// </summary>
        /// <value>
        /// The unique identifier.
        /// </value>
        public abstract Guid UniqueId { get; }

        /// <summary>
        /// Gets or sets whether a shared component is available.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool IsAvailable { get; protected set; }

        /// <summary>
        /// Creates the SharedComponent.
        /// This method is called the first time the component is connected.
        /// </summary>
        protected abstract void Create();

        /// <summary>
        /// Whether the component has been created.
        /// </summary>
        public bool IsCreated { get; private set; }

        /// <summary>
        /// Whether this component is currently connected somewhere.
        /// </summary>
        public bool IsInUse
        {
            get { return (bool)GetValue(IsInUsePropertyKey.DependencyProperty); }
            // A read-only dependency property can be written only through its key.
            private set { SetValue(IsInUsePropertyKey, value); }
        }

        /// <summary>
        /// The monitor on which this component is located.
        /// </summary>
        public IMonitor Monitor { get; private set; }

        /// <summary>
        /// Explicit implementation, so it does not clash with FrameworkElement.Name.
        /// </summary>
        string ISharedComponent.Name
        {
            get { return ComponentName; }
        }

        /// <summary>
        /// The source proxy.
        /// </summary>
        public SynergisDir.IDatastoreProxy Proxy { get; private set; }

        /// <summary>
        /// The workspace in which this component is loaded.
        /// </summary>
        public IWorkspace Workspace { get; private set; }

        /// <summary>
        /// Whether the SharedComponent has been disposed.
        /// </summary>
        protected internal bool IsDisposed { get; private set; }

        /// <summary>
        /// Gets or sets whether fast layout switching is allowed.
        /// </summary>
        public static bool AllowFastLayoutSwitching { get; set; }

        /// <summary>
        /// Gets whether the component runs in fast mode, in which the presenter is used as the UI parent.
        /// </summary>
        protected virtual bool FastMode
        {
            get { return false; }
        }

        /// <summary>
        /// Occurs when the <see cref="IsInUse"/> property has changed.
        /// </summary>
        public event EventHandler IsInUseChanged;

        /// <summary>
        /// This runs once per AppDomain. Without a UI configuration or a workspace section, fast
        /// switching stays false unless set through the public setter.
        /// </summary>
        static SharedComponent()
        {
            var configuration = ApplicationConfigurationBase.GetCurrentConfiguration() as UiApplicationConfigurationBase;
            if (configuration != null && configuration.Workspace != null)
            {
                AllowFastLayoutSwitching = configuration.Workspace.FastLayoutSwitching;
            }
        }
        /// <summary>
        /// Instantiates a new instance of the SharedComponent class.
        /// </summary>
        /// <param name="monitor">The monitor on which this component is located.</param>
        protected SharedComponent(IMonitor monitor)
        {
            // Rejecting null here means every later monitor hook has a monitor.
            if (monitor == null)
            {
                throw new ArgumentNullException();
            }

            Monitor = monitor;
            // These are virtual calls from the constructor, so overrides run before the derived
            // constructor body. If the monitor window does not exist yet, OnMonitorWindowCreated
            // copies its DataContext later.
            HookMonitorWindow();
            SubscribeMonitor();
        }

        /// <summary>
        /// Initializes the component.
        /// </summary>
        /// <param name="workspace">The current workspace.</param>
        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        public virtual void Initialize(Lantedor.Workspace.IWorkspace workspace)
        {
            // A workspace that is not this IWorkspace throws InvalidCastException. A null
            // workspace throws NullReferenceException on the next line.
            Workspace = (IWorkspace)workspace;
            Proxy = Workspace.Proxy;
        }

        /// <summary>
        /// Connects the component to the specified parent.
        /// </summary>
        /// <param name="parent">The parent in which the component is connected.</param>
        public virtual void Connect(UIElement parent)
        {
            EnsureCreated();
            // Disconnect runs after EnsureCreated, so Create happens even when the parent is not a
            // ContentPresenter. A component moved between presenters goes from IsInUse true to
            // false and back to true, raising IsInUseChanged twice. A parent that is not a
            // ContentPresenter leaves the component unconnected with IsInUse false.
            Disconnect();
            m_presenter = parent as ContentPresenter;
            if (m_presenter != null)
            {
                m_presenter.Content = this;
                IsInUse = true;
            }
        }

        /// <summary>
        /// Disconnects the component.
        /// </summary>
        public virtual void Disconnect()
        {
            // The presenter's Content is cleared only if it still shows this component, so content
            // placed there later is kept.
            if (m_presenter != null && m_presenter.Content == this)
            {
                m_presenter.Content = null;
                m_presenter = null;
            }

            // Set in every case, so IsInUse is false after any Disconnect call.
            IsInUse = false;
        }
        private void SubscribeMonitor()
        {
            if (Monitor != null)
            {
                Monitor.WindowCreated += OnMonitorWindowCreated;
            }
        }
        private void UnsubscribeMonitor()
        {
            if (Monitor != null)
            {
                Monitor.WindowCreated -= OnMonitorWindowCreated;
            }
        }

        /// <summary>
        /// Ensures the SharedComponent has been created.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        protected void EnsureCreated()
        {
            if (!IsCreated)
            {
                // Environment.TickCount has roughly 10–16 ms resolution. Unchecked int subtraction
                // keeps the difference right across wraparound; for example, readings of 1000 and
                // 1250 give 250 ms.
                int tickCount = Environment.TickCount;
                Create();
                int tickCount2 = Environment.TickCount;
                // This is set only after Create returns, so if Create throws, the next
                // EnsureCreated call tries again.
                IsCreated = true;
                var workspace = Workspace;
                // No trace is written when Create runs before Initialize has set Workspace.
                IDiagnosticService service = ((workspace != null) ? workspace.Services.Get<IDiagnosticService>() : null);
                if (service != null)
                {
                    service.Trace(string.Format("Creating shared component {0} took {1} ms", ComponentName, (tickCount2 - tickCount)));
                }

            }
        }

        /// <summary>
        /// When overridden in a derived class, returns class-specific abstraction to bubble routed events.
        /// </summary>
        /// <returns>
        /// The class-specific <see cref="T:System.Windows.DependencyObject"/> to bubble the routed event to.
        /// </returns>
        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        protected override DependencyObject GetUIParentCore()
        {
            // In FastMode, routed events bubble to the hosting presenter instead of the base UI
            // parent.
            if (FastMode)
            {
                return m_presenter;
            }
            return base.GetUIParentCore();
        }

        /// <summary>
        /// Hooks the monitor window.
        /// </summary>
        protected virtual void HookMonitorWindow()
        {
            if (Monitor != null && Monitor.Window != null)
            {
                DataContext = Monitor.Window.DataContext;
            }
        }

        /// <summary>
        /// VisualParent property changed callback.
        /// </summary>
        /// <param name="oldParent">The old parent.</param>
        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        protected override void OnVisualParentChanged(DependencyObject oldParent)
        {
            // The first visual parent change always takes the plain base path. Only later
            // reparenting, with fast layout switching allowed and FastMode on, runs the base call
            // between TreeWalkHacking.Deactivate and Reactivate. The finally block runs Reactivate
            // even when the base call throws.
            if (AllowFastLayoutSwitching && FastMode && !m_firstCall)
            {
                try
                {
                    TreeWalkHacking.Deactivate();
                    base.OnVisualParentChanged(oldParent);
                }
                finally
                {
                    TreeWalkHacking.Reactivate();
                }
            }
            else
            {
                base.OnVisualParentChanged(oldParent);
            }
            m_firstCall = false;

            // Any parent other than a ContentPresenter, including none, drops the presenter. After
            // that, GetUIParentCore in FastMode returns null and Disconnect leaves the old
            // presenter alone.
            var entryPoint = VisualParent as ContentPresenter;
            if (entryPoint == null)
            {
                m_presenter = null;
            }
        }
        /// <summary>
        /// Dependency property callbacks run only when the value actually changes.
        /// </summary>
        private static void OnPropertyIsInUseChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var component = d as SharedComponent;
            if (component != null && component.IsInUseChanged != null)
            {
                component.IsInUseChanged(component, EventArgs.Empty);
            }
        }

        private void OnMonitorWindowCreated(object sender, EventArgs e)
        {
            HookMonitorWindow();
        }

        /// <summary>
        /// Releases all the resources used by this class and frees allocated memory.
        /// </summary>
        /// <param name="disposing">True to release managed and unmanaged resources, False to release unmanaged resources only.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Finalizer calls do nothing. A repeated Dispose is a no-op, and unsubscribing removes
            // the monitor's reference to this instance.
            if (disposing && !IsDisposed)
            {
                UnsubscribeMonitor();
                Disconnect();
                IsDisposed = true;
            }
        }

        /// <summary>
        /// Releases all resources used by this class.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // After an explicit Dispose, the finalizer is skipped.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Class destructor.
        /// </summary>
        ~SharedComponent()
        {
            Dispose(false);
        }
    }
}
