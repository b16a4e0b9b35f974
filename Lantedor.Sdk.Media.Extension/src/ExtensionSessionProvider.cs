/*
 * Checks each contract's mappings once in ReadContract and caches the usable ones, then GetSession
 * hands out one ExtensionSession per identifier, request channel and contract, built from those
 * cached mappings. ReadContract must run for a contract before GetSession is asked for it, or
 * GetSession throws. Both dictionaries are read and written only under m_syncRoot. A session
 * removes itself from the cache through its Disposed event, which calls Forget.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Diagnostics.Logging;
using Lantedor.Media.MediaExtensions;
using Lantedor.Sdk.Media.Extension.Contract;
using Lantedor.ServiceModel.Publishing.Messaging;

namespace Lantedor.Sdk.Media.Extension
{
    /// <summary>
    /// Keeps the usable mappings of each contract read, and the open sessions, one per media extension identifier,
    /// request channel and contract.
    /// </summary>
    internal sealed class ExtensionSessionProvider
    {
        private readonly object m_syncRoot = new object();
        /// <summary>
        /// Keyed by the contract instance; reading a contract again replaces its list, and sessions
        /// already created are not touched.
        /// </summary>
        private readonly Dictionary<IExtensionContract, IReadOnlyList<ExtensionMapping>> m_mappings = new Dictionary<IExtensionContract, IReadOnlyList<ExtensionMapping>>();
        private readonly Dictionary<(MediaExtensionIdentifier, RequestChannel, IExtensionContract), ExtensionSession> m_sessions = new Dictionary<(MediaExtensionIdentifier, RequestChannel, IExtensionContract), ExtensionSession>();
        private readonly ILogger m_logger = GlobalLogManager.GetClassLogger(typeof(ExtensionSessionProvider));
        private readonly IExtensionFactory m_factory;

        internal ExtensionSessionProvider(IExtensionFactory factory)
        {
            m_factory = factory;
        }

        /// <summary>
        /// The shared instance uses ExtensionFactory.Instance; the internal constructor lets
        /// another factory be supplied.
        /// </summary>
        public static ExtensionSessionProvider Instance { get; } = new ExtensionSessionProvider(ExtensionFactory.Instance);

        /// <summary>
        /// Reads the contract's mappings; a mapping whose client class can't be created as its media extension type
        /// (not that type, abstract, or without a public parameterless constructor) is left out and logged.
        /// </summary>
        public void ReadContract(IExtensionContract contract)
        {
            Guard.ArgumentNotNull(contract, nameof(contract));
            var usable = new List<ExtensionMapping>();
            // A null ExtensionMappings reads as no mappings, and a null mapping fails the checks
            // below, so it is logged and skipped.
            foreach (var mapping in contract.ExtensionMappings ?? Enumerable.Empty<ExtensionMapping>())
            {
                var type = mapping?.ClientImplementation;
                // For example, a client class that is abstract, or whose only constructor takes
                // arguments, is skipped even when it implements MediaExtensionType.
                if (type == null || mapping.MediaExtensionType == null || !mapping.MediaExtensionType.IsAssignableFrom(type)
                    || type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null)
                {
                    m_logger.TraceWarning("Mapping {0} of the contract {1} is left out: {2} can't be created as {3}.",
                        mapping?.ServiceId, contract.GetType().FullName, type?.FullName, mapping?.MediaExtensionType?.Name);
                    continue;
                }

                usable.Add(mapping);
            }

            // The mappings are checked outside the lock, and only the store is locked.
            lock (m_syncRoot)
            {
                m_mappings[contract] = usable;
            }
        }

        /// <summary>
        /// The open session of the identifier, channel and contract, or a new one; with <paramref name="recreateIfAlreadyExists"/>
        /// an open session is disposed and replaced.
        /// </summary>
        public ExtensionSession GetSession(MediaExtensionIdentifier identifier, RequestChannel requestChannel, IExtensionContract contract, bool recreateIfAlreadyExists)
        {
            ExtensionSession previous = null;
            ExtensionSession session;
            lock (m_syncRoot)
            {
                if (!m_mappings.TryGetValue(contract, out var mappings))
                {
                    throw new MediaExtensionException($"The contract {contract.GetType().FullName} was not read.");
                }

                var key = (identifier, requestChannel, contract);
                // A disposed session still under the key counts as absent, so it is replaced
                // without being disposed again.
                if (m_sessions.TryGetValue(key, out session) && !session.IsDisposed)
                {
                    if (!recreateIfAlreadyExists)
                    {
                        return session;
                    }

                    // The old session is disposed at the end, after the lock is released. Its
                    // Disposed handler then calls Forget, which takes the lock. Because the key
                    // already maps to the new session, Forget leaves that entry in place.
                    previous = session;
                }

                session = new ExtensionSession(identifier, requestChannel, contract, mappings, m_factory);
                session.Disposed += (sender, e) => Forget(key, (ExtensionSession)sender);
                m_sessions[key] = session;
            }

            previous?.Dispose();
            return session;
        }

        /// <summary>The number of open sessions.</summary>
        public int SessionCount
        {
            get
            {
                lock (m_syncRoot)
                {
                    return m_sessions.Count;
                }
            }
        }

        private void Forget((MediaExtensionIdentifier, RequestChannel, IExtensionContract) key, ExtensionSession session)
        {
            lock (m_syncRoot)
            {
                // Removes the entry only when it still holds this same session, so a replacement
                // stored under the key is kept.
                if (m_sessions.TryGetValue(key, out var current) && current == session)
                {
                    m_sessions.Remove(key);
                }
            }
        }
    }
}
