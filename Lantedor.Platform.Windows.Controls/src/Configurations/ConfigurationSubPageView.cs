using System;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Diagnostics;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.Platform.Windows.Controls.Configurations
{
    /// <summary>
    /// Non-generic form for views that need only the base presenter type.
    /// </summary>
    public class ConfigurationSubPageView : ConfigurationSubPageView<ConfigurationSubPagePresenter>
    {
    }

    /// <summary>
    /// Creates a View instance for a configuration sub page to be used with a Presenter.
    /// </summary>
    /// <remarks>The Presenter is a ViewModel.</remarks>
    public class ConfigurationSubPageView<T> : UserControl, IConfigurationSubPageView<T>, IConfigurationSubPageView, IDisposable where T : ConfigurationSubPagePresenter
    {
        #region Fields

        /// <summary>
        /// Whether Initialize was called or not.
        /// </summary>
        private bool m_isInitialized;
        #endregion
        /// <summary>
        /// The owner type is the closed generic type, so each T registers its own Presenter
        /// property.
        /// </summary>
        private static readonly DependencyPropertyKey PresenterPropertyKey =
            DependencyProperty.RegisterReadOnly("Presenter", typeof(ConfigurationSubPagePresenter), typeof(ConfigurationSubPageView<T>),
                                               new PropertyMetadata(null));

        #region Properties

        /// <summary>
        /// Gets the presenter.
        /// </summary>
        public T Presenter
        {
            // The cast to T is safe because only Initialize(workspace, T) sets this value.
            get { return (T)GetValue(PresenterPropertyKey.DependencyProperty); }
            private set { SetValue(PresenterPropertyKey, value); }
        }

        /// <summary>
        /// Gets the proxy instance.
        /// </summary>
        public IDatastoreProxy Proxy { get; private set; }

        /// <summary>
        /// Gets the workspace instance.
        /// </summary>
        public IWorkspace Workspace { get; private set; }

        /// <summary>
        /// Gets the associated presenter.
        /// </summary>
        ConfigurationSubPagePresenter IConfigurationSubPageView.Presenter => (ConfigurationSubPagePresenter)Presenter;

        #endregion

        /// <summary>
        /// Initializes a new instance of the ConfigurationSubPageView class.
        /// </summary>
        public ConfigurationSubPageView()
        {
            // Registered with the profiler on creation and removed only by the finalizer.
            MemoryProfiler.AddInstance(this);
        }

        #region IDisposable Members

        /// <summary>
        /// Disposes the instance.
        /// </summary>
        public void Dispose()
        {
            // There is no guard, so a repeated call runs the unsubscribe hooks again. The
            // finalizer is never suppressed, so it also calls Dispose(false) later.
            Dispose(true);
        }

        /// <summary>
        /// Disposes the instance.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                UnsubscribePresenter();
                UnsubscribeProxy();
            }
        }

        /// <summary>
        /// Finalizer of the ConfigurationSubPageView.
        /// </summary>
        /// <remarks>This routine will be called automatically by the garbage collector, unless <see cref="Dispose()"/> has been explicitly called by the client.</remarks>
        ~ConfigurationSubPageView()
        {
            // Unsubscribe hooks are skipped on the finalizer thread, since they may touch other
            // managed objects.
            Dispose(false);
            MemoryProfiler.RemoveInstance(this);
        }

        #endregion

        /// <summary>
        /// Initialize the view.
        /// </summary>
        /// <param name="workspace">Workspace containing theConfigurationSubPage context.</param>
        /// <param name="presenter">Associates a presenter to the view. It represents the ViewModel in the Model-View-Presenter pattern.</param>
        public void Initialize(IWorkspace workspace, ConfigurationSubPagePresenter presenter)
        {
            // A presenter that is not a T throws InvalidCastException here.
            Initialize(workspace, (T)presenter);
        }

        /// <summary>
        /// Initialize the view.
        /// </summary>
        /// <param name="workspace">Workspace containing the ConfigurationSubPage context.</param>
        /// <param name="presenter">Associates a presenter to the view. It represents the ViewModel in the Model-View-Presenter pattern.</param>
        public void Initialize(IWorkspace workspace, T presenter)
        {
            // Only the first call takes effect; later calls with another workspace or presenter
            // are ignored.
            if (!m_isInitialized)
            {
                Workspace = workspace;
                Proxy = workspace.Proxy;
                // The presenter is assigned before the subscribe hooks and Initialize, so
                // overrides can use it.
                Presenter = presenter;
                SubscribePresenter();
                SubscribeProxy();
                Initialize();
                m_isInitialized = true;
            }
        }

        /// <summary>
        /// Initializes the instance.
        /// </summary>
        protected virtual void Initialize()
        {
        }

        /// <summary>
        /// Subscribes to presenter events.
        /// </summary>
        protected virtual void SubscribePresenter()
        {
        }

        /// <summary>
        /// Unsubscribes from presenter events.
        /// </summary>
        protected virtual void UnsubscribePresenter()
        {
        }

        /// <summary>
        /// Subscribes to proxy events.
        /// </summary>
        protected virtual void SubscribeProxy()
        {
        }

        /// <summary>
        /// Unsubscribes from proxy events.
        /// <remarks>In most cases there is no need to override this because <see cref="ConfigurationSubPagePresenter"/> takes care of the automatic unsubscription during the <see cref="ConfigurationSubPagePresenter.Dispose()"/>.</remarks>
        /// </summary>
        protected virtual void UnsubscribeProxy()
        {
        }
    }
}
