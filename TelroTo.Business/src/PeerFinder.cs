/*
 * Chooses which configured peer to use as a proxy by probing each one over HTTPS on a fixed port.
 * A peer counts as valid only if its service reports that it is not local and that it has an
 * internet connection. The result is recorded in each peer configuration's Active flag, which the
 * other methods then read: the quick check trusts any flag already set, and the lookup tries
 * flagged peers first. The flags are shared, mutable state on the parameters object.
 */
using TelroTo.Business.Interfaces;
using TelroTo.Business.Model;
using TelroTo.Business.Model.ServiceOptions;
using TelroTo.Common;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Threading.Tasks;
using TelroTo.Common.Exceptions;

namespace TelroTo.Business
{
    public class PeerFinder : IPeerFinder
    {
        /// <summary>
        /// Every peer address is built with this port.
        /// </summary>
        private const int RestPort = 4595;

        private readonly IUpdaterServiceParameters _parameters;
        private readonly IGusServiceFactory _gusServiceFactory;

        public PeerFinder(IGusServiceFactory gusServiceFactory, IUpdaterServiceParameters parameters)
        {
            _gusServiceFactory = gusServiceFactory;
            _parameters = parameters;
        }

        /// <summary>
        /// Probes all peers concurrently on the thread pool and completes when every probe has
        /// finished. Each probe sets only its own peer's flag, so several peers can end up marked
        /// active at once.
        /// </summary>
        public Task SetActiveProxyAsync()
        {
            var setActiveProxyTask = Task.Run(async () =>
            {
                var proxyCheckTasks = new List<Task>();

                foreach (var proxyConfiguration in _parameters.PeerConfigurations)
                {
                    var proxyCheckTask = SetActiveProxyAsync(proxyConfiguration);
                    proxyCheckTasks.Add(proxyCheckTask);
                }

                await Task.WhenAll(proxyCheckTasks);
            });

            return setActiveProxyTask;
        }

        public bool IsProxyWithInternetConnection()
        {
            // Any peer already flagged active is taken as proof of a connection without probing it
            // again. Otherwise each peer is asked in turn, stopping at the first one that reports
            // a connection.
            if (_parameters.PeerConfigurations.Any(pc => pc.Active))
            {
                return true;
            }

            foreach (PeerConfiguration peerConfiguration in _parameters.PeerConfigurations)
            {
                // A CustomException from one peer is swallowed so the next peer is still tried.
                // Other exception types are not caught and will propagate.
                try
                {
                    var proxyHostname = peerConfiguration.Identifier;

                    Model.Peer proxy = new Model.Peer(Uri.UriSchemeHttps, proxyHostname, RestPort);

                    GusServiceOptions gusServiceOptions = new GusServiceOptions() { BaseAddress = proxy.TryGetUri() };
                    if (_gusServiceFactory.GetGusService(gusServiceOptions).LegacyHasInternetConnection())
                    {
                        return true;
                    }
                }
                catch (CustomException)
                {
                }
            }

            return false;
        }

        public Peer GetActiveProxy()
        {
            // OrderBy is stable, so peers flagged active come first in their configured order,
            // followed by the rest.
            foreach (PeerConfiguration peerConfiguration in _parameters.PeerConfigurations.OrderBy(x => x.Active ? 0 : 1))
            {
                var proxyHostname = peerConfiguration.Identifier;

                Model.Peer proxy = new Model.Peer(Uri.UriSchemeHttps, proxyHostname, RestPort);

                if (IsValidProxy(proxy))
                {
                    peerConfiguration.Active = true;
                    return proxy;
                }

                // Peers that fail are cleared as they are passed. Peers after the returned one
                // keep whatever flag they had.
                peerConfiguration.Active = false;
            }

            return null;
        }

        private bool IsValidProxy(Peer proxy)
        {
            if (proxy is null)
            {
                return false;
            }

            try
            {
                GusServiceOptions gusServiceOptions = new GusServiceOptions() { BaseAddress = proxy.TryGetUri() };
                // Local peers are rejected before asking about internet access. Any exception
                // during the checks, including a failure to build the URI, counts as invalid.
                if (!_gusServiceFactory.GetGusService(gusServiceOptions).IsLocal() && _gusServiceFactory.GetGusService(gusServiceOptions).LegacyHasInternetConnection())
                {
                    return true;
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        private Task SetActiveProxyAsync(PeerConfiguration proxyConfiguration)
        {
            var proxyCheckTask = Task.Run(() =>
            {
                var proxy = new Model.Peer(Uri.UriSchemeHttps, proxyConfiguration.Identifier, RestPort);
                proxyConfiguration.Active = IsValidProxy(proxy);
            });

            return proxyCheckTask;
        }
    }
}
