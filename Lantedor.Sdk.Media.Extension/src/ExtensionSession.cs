/*
 * Tracks the media extensions created for one identifier and contract, and acts as their hosting
 * context. Get picks the contract's first mapping for the requested type that allows local hosting
 * and hands it to Create. Create builds the client through the factory, registers it and runs its
 * initialization. While initialization runs, m_loading names the mapping, so a Load call made from
 * inside it creates another client of the same mapping. The extension list is guarded by
 * m_syncRoot; Unload and Dispose take extensions out of it under the lock and dispose them outside
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Diagnostics.Logging;
using Lantedor.Media.MediaExtensions;
using Lantedor.Sdk.Media.Extension.Contract;
using Lantedor.ServiceModel.Publishing.Messaging;
using Lantedor.Sdk.Media.Extension.Common;

namespace Lantedor.Sdk.Media.Extension
{
    /// <summary>
    /// The extensions of one contract created for one media extension identifier and request channel: the
    /// hosting context they are given. Disposing the session disposes its extensions.
    /// </summary>
    internal sealed class ExtensionSession : IHostingContext, IDisposable
    {
        private readonly object m_syncRoot = new object();
        private readonly List<IMediaExtension> m_extensions = new List<IMediaExtension>();
        private readonly IReadOnlyList<ExtensionMapping> m_mappings;
        private readonly IExtensionFactory m_factory;
        private readonly ILogger m_logger;

        /// <summary>The mapping and friendly name of the extension being created; set only while it initializes.</summary>
        private (ExtensionMapping Mapping, string FriendlyName)? m_loading;

        internal ExtensionSession(MediaExtensionIdentifier identifier, RequestChannel requestChannel, IExtensionContract contract, IReadOnlyList<ExtensionMapping> mappings, IExtensionFactory factory)
        {
            Guard.ArgumentNotNull(identifier, nameof(identifier));
            Guard.ArgumentNotNull(contract, nameof(contract));
            Identifier = identifier;
            Contract = contract;
            Channel = requestChannel;
            // A session without a request channel exposes a null RequestChannel rather than an
            // adapter around null.
            RequestChannel = requestChannel == null ? null : new RequestChannelAdapter(requestChannel);
            m_mappings = mappings;
            m_factory = factory;
            m_logger = GlobalLogManager.GetClassLogger(typeof(ExtensionSession));
        }

        /// <summary>Raised when an extension reports an exception it could not handle.</summary>
        public event EventHandler<UnhandledExceptionEventArgs> UnhandledException;

        /// <summary>Raised once, when the session is disposed.</summary>
        public event EventHandler Disposed;

        public MediaExtensionIdentifier Identifier { get; }

        public IExtensionContract Contract { get; }

        public RequestChannel Channel { get; }

        public bool IsDisposed { get; private set; }

        public string SessionId => Identifier.ToString();

        public IRequestChannel RequestChannel { get; }

        /// <summary>The extensions created in this session and not unloaded.</summary>
        public IReadOnlyList<IMediaExtension> Extensions
        {
            get
            {
                lock (m_syncRoot)
                {
                    // Returns a copy taken under the lock, so callers can enumerate it while
                    // extensions are added or removed.
                    return m_extensions.ToList();
                }
            }
        }

        /// <summary>
        /// Creates and initializes the extension of type <typeparamref name="TExtension"/> that the contract maps for
        /// local hosting; null when the contract maps none.
        /// </summary>
        public TExtension Get<TExtension>(string friendlyName)
            where TExtension : class, IMediaExtension
        {
            // The flag test keeps mappings whose capability includes Locally, even alongside other
            // flags; among several matches, the first in list order is used.
            var mapping = m_mappings.FirstOrDefault(m => m.MediaExtensionType == typeof(TExtension)
                                                         && (m.HostingCapability & HostingCapabilities.Locally) != 0);
            if (mapping == null)
            {
                m_logger.TraceWarning("The contract {0} maps no local {1}.", Contract.GetType().FullName, typeof(TExtension).Name);
                return null;
            }

            return Create<TExtension>(mapping, friendlyName);
        }

        public void RaiseUnhandledException(Exception exception)
        {
            m_logger.TraceError(exception, "Unhandled exception in media extension session {0}.", SessionId);
            UnhandledException?.Invoke(this, new UnhandledExceptionEventArgs(exception, false));
        }

        public TMediaExtension Load<TMediaExtension>()
            where TMediaExtension : class, IMediaExtension
        {
            // m_loading is set only inside Create while InitializeExtension runs, so outside that
            // window this throws.
            var loading = m_loading ?? throw new InvalidOperationException("Load can only be called while an extension is being loaded.");
            // The requested type must be assignable from the loading mapping's client class; the
            // new instance is a second client of that same mapping with the same friendly name.
            if (!typeof(TMediaExtension).IsAssignableFrom(loading.Mapping.ClientImplementation))
            {
                throw new InvalidOperationException($"The extension being loaded is no {typeof(TMediaExtension).Name}.");
            }

            return Create<TMediaExtension>(loading.Mapping, loading.FriendlyName);
        }

        public void Unload(IMediaExtension extension)
        {
            bool removed;
            lock (m_syncRoot)
            {
                // Only an extension still in the list is disposed, so a repeated Unload, or one
                // after Dispose has emptied the list, does nothing.
                removed = m_extensions.Remove(extension);
            }

            if (removed)
            {
                extension.Dispose();
            }
        }

        public void Dispose()
        {
            IMediaExtension[] extensions;
            lock (m_syncRoot)
            {
                // The flag is checked and set under the lock, so concurrent calls dispose the
                // extensions and raise Disposed only once.
                if (IsDisposed)
                {
                    return;
                }

                IsDisposed = true;
                extensions = m_extensions.ToArray();
                m_extensions.Clear();
            }

            // Disposal runs outside the lock; a failure in one extension is logged and does not
            // stop the rest.
            foreach (var extension in extensions)
            {
                try
                {
                    extension.Dispose();
                }
                catch (Exception exception)
                {
                    m_logger.TraceError(exception, "Media extension {0} failed to dispose.", extension.FriendlyName);
                }
            }

            Disposed?.Invoke(this, EventArgs.Empty);
        }

        private TExtension Create<TExtension>(ExtensionMapping mapping, string friendlyName)
            where TExtension : class, IMediaExtension
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(nameof(ExtensionSession));
            }

            var extension = m_factory.Create<TExtension>(Contract, mapping.ClientImplementation, friendlyName);
            // The hosting context is set before initialization, so the extension can call back
            // into Load, Unload or the request channel while it initializes.
            extension.HostingContext = this;
            lock (m_syncRoot)
            {
                m_extensions.Add(extension);
            }

            // The previous value is saved and restored in finally, so nested loads unwind
            // correctly and m_loading is cleared again even when initialization throws.
            var outer = m_loading;
            m_loading = (mapping, friendlyName);
            try
            {
                extension.InitializeExtension();
            }
            finally
            {
                m_loading = outer;
            }

            return extension;
        }
    }
}
