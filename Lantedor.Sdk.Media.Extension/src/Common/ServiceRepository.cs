/*
 * Keeps one service container per session id, for each service type, in a static dictionary
 * guarded by a single lock. Create unloads any earlier service for the same session, loads a new
 * one through the hosting context and stores it with that context. The GetAccess family looks the
 * container up and hands out a wrapper that is unlocked, read-locked or write-locked. Remove and
 * Clean unload the service and dispose its container before dropping the entry. Static fields
 * belong to each constructed generic type, so every TService gets its own dictionary and lock.
 */
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Sdk.Media.Extension.Common
{
    internal static class ServiceRepository<TService>
        where TService : class, IMediaExtension
    {
        #region Methods

        /// <summary>
        /// The keys are copied to an array first because Remove deletes entries during the loop,
        /// and enumerating the live key collection while it changes would throw. Remove takes
        /// SyncRoot again, which works because Monitor locks are reentrant on the same thread.
        /// </summary>
        public static void Clean()
        {
            lock (SyncRoot)
            {
                foreach (string sessionName in Repository.Keys.ToArray())
                {
                    Remove(sessionName);
                }
            }
        }

        /// <summary>
        /// Creates a service
        /// </summary>
        public static TService Create(Lantedor.Sdk.Media.Extension.Contract.IHostingContext hostingContext)
        {
            // Removing before loading unloads and disposes any previous service for this session,
            // so the indexer assignment below replaces the entry instead of leaving an orphaned
            // service behind.
            lock (SyncRoot)
            {
                //Attempt to close previously created wrapper (if it exists)
                Remove(hostingContext);

                //Create service
                TService service = hostingContext.Load<TService>();

                //Save the data for a future connection
                var serviceContainer = new ServiceContainer<TService>(service, hostingContext);
                Repository[hostingContext.SessionId] = serviceContainer;
                return service;
            }
        }

        public static IServiceAccess<TService> GetAccess(Lantedor.Sdk.Media.Extension.Contract.IHostingContext hostingContext)
        {
            // Passing null selects the shared access, whose Dispose takes no lock and releases
            // nothing in the container.
            return GetAccess(hostingContext, readonlyAccess: null);
        }

        /// <summary>
        /// Gets the access.
        /// </summary>
        /// <returns>
        /// A IServiceAccess&lt;T&gt; giving synchronized access to the service.
        /// </returns>
        public static IServiceAccess<TService> GetAccess(Lantedor.Sdk.Media.Extension.Contract.IHostingContext hostingContext, bool? readonlyAccess)
        {
            // Only the lookup happens under SyncRoot. The access itself is created after the lock
            // is released, because a writer may block inside Hold, and blocking there while
            // holding SyncRoot would stall every other session.
            ServiceContainer<TService> container;
            lock (SyncRoot)
            {
                if (!Repository.TryGetValue(hostingContext.SessionId, out container))
                {
                    // An unknown session yields null rather than an exception, so callers must
                    // check the result.
                    return null;
                }
            }

            // For example, null gives a SharedAccess; true adds one reader to the container until
            // the access is disposed; false waits for readers to leave and then holds the
            // container exclusively until disposed.
            return readonlyAccess.HasValue == false
                       ? container.GetFreeAccess()
                       : container.GetAccess(readonlyAccess.Value);
        }

        public static IServiceAccess<TService> GetReadAccess(Lantedor.Sdk.Media.Extension.Contract.IHostingContext hostingContext)
        {
            return GetAccess(hostingContext, true);
        }

        public static IServiceAccess<TService> GetWriteAccess(Lantedor.Sdk.Media.Extension.Contract.IHostingContext hostingContext)
        {
            return GetAccess(hostingContext, false);
        }

        public static void Remove(Lantedor.Sdk.Media.Extension.Contract.IHostingContext hostingContext)
        {
            Remove(hostingContext.SessionId);
        }

        /// <summary>
        /// Removes the extension previously created from the extension repository.
        /// </summary>
        /// <param name="sessionName">The session unique name.</param>
        private static void Remove(string sessionName)
        {
            lock (SyncRoot)
            {
                if (Repository.TryGetValue(sessionName, out ServiceContainer<TService> container))
                {
                    // Unloading has to come before Dispose, because the container's Dispose sets
                    // both HostingContext and Service to null.
                    container.HostingContext.Unload(container.Service);
                    container.Dispose();
                    Repository.Remove(sessionName);
                }
            }
        }

        #endregion

        #region Members & Constructors

        /// <summary>
        /// Keys are hosting-context session ids compared with the default ordinal, case-sensitive
        /// string comparer.
        /// </summary>
        private static readonly Dictionary<string, ServiceContainer<TService>> Repository = new Dictionary<string, ServiceContainer<TService>>();
        private static readonly object SyncRoot = new object();

        #endregion
    }
}
