// Stand-in for the host platform's base of a task page's layout (the state a page saves and restores).
using System;
using Lantedor.Diagnostics.Logging;
using Lantedor.Epsilon.Common.Interfaces.Workspace;

namespace Lantedor.Sentinel.Common.Interfaces.Pages
{
    public abstract class PageLayoutBase : System.Windows.DependencyObject, IDisposable
    {
        protected PageLayoutBase()
        {
            Logger = GlobalLogManager.GetClassLogger(GetType());
        }

        /// <summary>The workspace of the page.</summary>
        public IWorkspace Workspace { get; set; }

        /// <summary>The name the page is saved under.</summary>
        public string Name { get; set; }

        /// <summary>Set while the layout is only loaded to be written again (it shows nothing).</summary>
        public bool IsSerializing { get; set; }

        /// <summary>Attaches the layout to its workspace.</summary>
        public virtual void Initialize(IWorkspace workspace)
        {
            Workspace = workspace;
        }

        /// <summary>Whether the layout changed since it was saved.</summary>
        public bool IsDirty { get; set; }

        public bool IsDisposed { get; private set; }

        protected ILogger Logger { get; }

        /// <summary>Restores the layout from its saved data.</summary>
        protected virtual void ApplySerializationData(PageLayoutBaseSerializationData data)
        {
        }

        /// <summary>Writes the layout to the data that is saved.</summary>
        protected virtual void FillSerializationData(PageLayoutBaseSerializationData data)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            IsDisposed = true;
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>Whether the user may rename the page.</summary>
        public virtual bool IsRenamable => true;

        /// <summary>Whether the page is saved with the workspace's layout.</summary>
        public virtual bool IsSerializable => true;

        /// <summary>Called once the page is attached; a page sets itself up here.</summary>
        public virtual void Initialize()
        {
        }

        /// <summary>Binds the page's commands to their handlers; the base page has none.</summary>
        protected virtual void AddCommandHandlers()
        {
        }

        /// <summary>Sets the page's default name and icon; the base page has none.</summary>
        protected virtual void ApplyDefaultResources()
        {
        }

        /// <summary>Builds the page's view; the base page has none (null).</summary>
        protected virtual System.Windows.UIElement CreateView() => null;

        /// <summary>Called before the page closes; false keeps it open.</summary>
        protected virtual bool OnClosing() => true;

        /// <summary>The name a proposed name becomes; the base page keeps it as given.</summary>
        protected virtual string OnNameCoerceValue(string proposedName) => proposedName;

        /// <summary>Called when the page becomes active or inactive.</summary>
        protected virtual void OnIsActiveChanged()
        {
        }
    }
}
