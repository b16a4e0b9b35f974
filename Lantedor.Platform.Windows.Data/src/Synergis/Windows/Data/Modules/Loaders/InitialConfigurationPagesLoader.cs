/*
 * Registers initial configuration wizard pages with the initial configuration service, which is
 * looked up only once the workspace is initialized. Load and unload requests made before then are
 * queued as pending actions keyed by the page's runtime type name, so only the latest request per
 * page class survives. When the workspace raises Initialized, the queue is replayed in order
 * through Load and Unload, then cleared, and the handler detaches itself. If the workspace is
 * already initialized at construction, no handler is attached.
 */
using System.Collections.Generic;
using Lantedor.Workspace;

namespace Lantedor.Synergis.Windows.Data.Modules.Loaders
{
    sealed class InitialConfigurationPagesLoader : InstanceLoader<IInitialConfigurationWizardPage>
    {
        private IInitialConfigurationService m_initialConfigurationService;

        /// <inheritdoc />
        public override int Priority
        {
            get { return 150; }
        }

        private IInitialConfigurationService InitialConfigurationService
        {
            get
            {
                // Stays null until the workspace is initialized; that null is what sends Load and
                // Unload into the pending queue.
                if (m_initialConfigurationService == null && Workspace != null && Workspace.IsInitialized)
                {
                    m_initialConfigurationService = Workspace.Services.Get<IInitialConfigurationService>();
                }

                return m_initialConfigurationService;
            }
        }

        /// <summary>
        /// Requests made before the workspace was initialized. All access to it locks on the list
        /// itself.
        /// </summary>
        private readonly List<PostWorkspaceInitAction> m_postActions = new List<PostWorkspaceInitAction>();

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="workspace">Workspace.</param>
        public InitialConfigurationPagesLoader(IWorkspace workspace) : base(workspace)
        {
            // Subscribes only while initialization is still ahead.
            if (workspace.IsInitialized == false)
            {
                workspace.Initialized += OnWorkspaceInitialized;
            }
        }

        /// <summary>
        /// Event that is triggered when the workspace is initialized
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments.</param>
        private void OnWorkspaceInitialized(object sender, InitializedEventArgs e)
        {
            // Replaying runs under the same lock as the queueing code, so no other thread can
            // append a request while the queue is being replayed.
            lock (m_postActions)
            {
                foreach (var postAction in m_postActions)
                {
                    // Each queued action goes back through Load or Unload, which by now can
                    // normally reach the service.
                    if (postAction.Load)
                    {
                        Load(postAction.Page);
                    }
                    else
                    {
                        Unload(postAction.Page);
                    }
                }
                // Clearing ensures each queued request is replayed once.
                m_postActions.Clear();
            }
            // Detaching makes this a one-time handler.
            Workspace.Initialized -= OnWorkspaceInitialized;
        }

        /// <inheritdoc />
        protected override bool Load(IInitialConfigurationWizardPage instance)
        {
            bool result = false;

            // A null page is ignored and returns false, whether or not the service exists.
            if (instance != null)
            {
                if (InitialConfigurationService != null)
                {
                    InitialConfigurationService.RegisterWizardPage(instance);
                    result = true;
                }
                else
                {
                    lock (m_postActions)
                    {
                        var postAction = new PostWorkspaceInitAction(true, instance);
                        // Example: queueing Load for a page and then Unload for another instance
                        // of the same class leaves only the Unload, because both have the same
                        // key.
                        m_postActions.RemoveAll(i => i.Key == postAction.Key);
                        m_postActions.Add(postAction);
                    }
                }
            }

            // A queued request returns false because nothing has been registered yet.
            return result;
        }

        /// <inheritdoc />
        protected override bool Unload(IInitialConfigurationWizardPage instance)
        {
            bool result = false;

            if (instance != null)
            {
                if (InitialConfigurationService != null)
                {
                    InitialConfigurationService.UnregisterWizardPage(instance);
                    result = true;
                }
                else
                {
                    lock (m_postActions)
                    {
                        // Uses the same per-key replacement as Load, so a later Unload replaces an
                        // earlier queued Load for the same page class.
                        var postAction = new PostWorkspaceInitAction(false, instance);
                        m_postActions.RemoveAll(i => i.Key == postAction.Key);
                        m_postActions.Add(postAction);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// One pending request: whether to load or unload, and which page.
        /// </summary>
        private struct PostWorkspaceInitAction
        {
            public string Key
            {
                get {
                    // The key is the page's runtime type name, so two instances of the same class
                    // share it.
                    return Page.GetType().ToString();
                }
            }

            public bool Load { get; private set; }

            public IInitialConfigurationWizardPage Page { get; private set; }

            public PostWorkspaceInitAction(bool load, IInitialConfigurationWizardPage page)
            {
                Load = load;
                Page = page;
            }
        }
    }
}
