/*
 * Provides the shared lifecycle for map object providers: Initialize stores the workspace and its
 * datastore proxy, lets the subclass hook proxy events, then runs subclass setup. Subclasses
 * supply an identifier and an asynchronous query, while building, invalidation and support checks
 * default to returning null, doing nothing and returning true. Proxy unsubscription happens only
 * on an explicit Dispose call, not from the finalizer.
 */
using System;
using System.Collections.Generic;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.Fields;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Platform.Maps.Logic
{
    public abstract partial class MapObjectProviderBase
    {
        private IWorkspace m_workspace;
        private IDatastoreProxy m_proxy;

        public abstract Guid UniqueId
        {
            get;
        }

        public abstract Task<IList<IMapObject>> QueryAsync(MapObjectBuilderContext context, CancellationToken token = default);

        public virtual bool IsGlobal
        {
            get { return true; }
        }

        public virtual int Priority => 0;

        public IDatastoreProxy Proxy => m_proxy;

        public IWorkspace Workspace => m_workspace;

        public event EventHandler<QueryCompletedEventArgs> QueryCompleted;

        public event EventHandler<InvalidatedEventArgs> Invalidated;

        public void Initialize(Lantedor.Workspace.IWorkspace workspace)
        {
            Guard.ArgumentNotNull(workspace, "workspace");

            // The cast throws InvalidCastException if the passed workspace does not also implement
            // this other IWorkspace interface, and the proxy is then read from the cast result.
            m_workspace = (IWorkspace)workspace;
            m_proxy = m_workspace.Proxy;

            // SubscribeProxy runs before the protected Initialize, and both run after m_proxy is
            // set, so overrides can rely on Proxy and Workspace.
            SubscribeProxy();
            Initialize();
        }

        public virtual IList<IMapObject> Build(MapObjectBuilderContext context, FieldsCollection fields)
        {
            return null;
        }

        public void Invalidate(MapUpdate update)
        {
            // Wraps the single update in a one-element list, so a subclass that overrides only the
            // list overload handles both calls.
            Invalidate(new List<MapUpdate>() { update });
        }

        public virtual void Invalidate(IList<MapUpdate> updates)
        {
            // Default behavior: Do nothing
        }

        /// <summary>
        /// Checks if the map object provider supports the given context.
        /// </summary>
        /// <param name="context">The context to check.</param>
        /// <returns>True if the map object provider supports the given context, otherwise false.</returns>
        public virtual bool IsSupported(MapObjectBuilderContext context)
        {
            return true;
        }

        protected virtual void Initialize()
        {
        }

        protected virtual void SubscribeProxy()
        {
        }

        protected virtual void UnsubscribeProxy()
        {
        }

        protected void OnInvalidated(InvalidatedEventArgs e)
        {
            // Copying the delegate to a local first means a handler removed on another thread
            // between the check and the call cannot cause a null invoke.
            var handler = Invalidated;
            handler?.Invoke(this, e);
        }

        /// <summary>
        /// Check if has listeners 
        /// </summary>
        /// <returns>Returns TRUE if someone is listening to the event</returns>
        protected bool IsSomeoneListeningForInvalidatedEventHandler()
        {
            if (Invalidated == null)
            {
                return false;
            }

            // Both conditions must hold: this provider's Invalidated event has a subscriber, and
            // the workspace's builder service exists and reports listeners of its own.
            var service = ((Lantedor.Workspace.IWorkspace)m_workspace).Services.Get<IMapObjectBuilderService>();
            return service != null && service.IsSomeoneListeningForInvalidatedEventHandler();
        }

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                UnsubscribeProxy();
            }
        }

        ~MapObjectProviderBase()
        {
            Dispose(false);
        }

        #endregion

    }
}
