/*
 * Reads the server administration record through a security center proxy, lets an expiring cache
 * hold it for CacheLifetime, and takes the system id and collection policy from it. Both public
 * getters go through GetServerAdmin, which turns any failure into a logged null. Callers therefore
 * see a null id or CollectionPolicy.Unknown instead of an exception. GetCollectionPolicy also
 * compares each successful answer with the previous one and publishes a change message when they
 * differ.
 */
using System;
using TelroTo.Common;
using TelroTo.Common.Logging;
using TelroTo.Modules.Core.Caching;
using TelroTo.Modules.Core.Factories;
using TelroTo.Modules.Core.Messaging;
using TelroTo.Modules.Core.Proxies.SecurityCenterProxy.Models;
using TelroTo.Modules.Core.Services;

namespace TelroTo.Modules.Core.SystemInformation
{
    /// <summary>
    /// Asks the directory (its server administration settings) for the system id and the collection
    /// policy, and keeps the answer for a few minutes. A change of policy is published to the modules.
    /// </summary>
    public class SystemInformationService : ISystemInformationService
    {
        public static readonly TimeSpan CacheLifetime = TimeSpan.FromMinutes(5);

        private readonly ILoggerHelper _logger;
        private readonly IPublisher _publisher;
        private readonly ExpiringCache<ServerAdmin> _serverAdmin;
        private CollectionPolicy? _lastPolicy;

        public SystemInformationService(ILogHelperFactory logHelperFactory, ISecurityCenterProxyFactory securityCenterProxyFactory, IPublisher publisher)
        {
            _logger = logHelperFactory.CreateLoggerHelper(nameof(SystemInformationService));
            _publisher = publisher;
            // The loader blocks on the async proxy call and disposes the proxy after each fetch,
            // so a new proxy is obtained whenever the cache reloads.
            _serverAdmin = new ExpiringCache<ServerAdmin>(() =>
            {
                using (var proxy = securityCenterProxyFactory.GetSecurityCenterProxy())
                {
                    return proxy.GetServerAdmin().GetAwaiter().GetResult();
                }
            }, CacheLifetime);
        }

        public string GetSystemId()
        {
            return GetServerAdmin()?.SystemId;
        }

        public CollectionPolicy GetCollectionPolicy()
        {
            var serverAdmin = GetServerAdmin();
            var policy = serverAdmin?.CollectionPolicy ?? CollectionPolicy.Unknown;
            // A failed read leaves _lastPolicy untouched, so an outage reported as Unknown is
            // neither published nor remembered as a change.
            if (serverAdmin != null)
            {
                // The first successful read only records the policy. Later, a stored value A
                // followed by a read of B publishes a message with A and B, then stores B; a read
                // equal to A publishes nothing.
                if (_lastPolicy.HasValue && _lastPolicy.Value != policy)
                {
                    _publisher.Publish(new CollectionPolicyChangedMessage(_lastPolicy.Value, policy));
                }
                _lastPolicy = policy;
            }
            return policy;
        }

        private ServerAdmin GetServerAdmin()
        {
            try
            {
                return _serverAdmin.Get();
            }
            catch (Exception exception)
            {
                _logger.TraceError(exception, "Unable to read the system information from the directory");
                return null;
            }
        }
    }
}
