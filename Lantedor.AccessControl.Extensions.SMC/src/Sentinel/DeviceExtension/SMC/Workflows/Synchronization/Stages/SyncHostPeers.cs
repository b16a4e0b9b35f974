/*
 * Sends the unit the addresses of the servers in its role. FailOverServerIpsFinder looks the role
 * up in the datastore and collects at most one IPv4 address per role server.
 * SyncHostPeers.TryCreate runs that lookup when the stage is built and keeps the stage only when
 * the role has more than one server. When run, the stage sends the collected list and then adds
 * the current host as a peer, in that order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.AccessControl.Common.Tools;
using Lantedor.Sentinel.DeviceExtension.SMC.Communication;
using Lantedor.Sentinel.DeviceExtension.SMC.Protocol;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Workflows.Synchronization.Stages
{
    public class  FailOverServerIpsFinder
    {
        IDatastoreProxy Proxy { get; }

        public FailOverServerIpsFinder(IDatastoreProxy proxy)
        {
            Proxy = proxy;
        }

        [SuppressMessage("Style", "IDE1006:NamingStyles", Justification = "Avoid breaking change")]
        public bool GetIps(Guid RoleGuid, out List<string> ips)
        {
            var anRole = Proxy.EntityManager.GetEntity<IBORole>(RoleGuid);
            if (anRole == null)
                throw new Exception($"Role {RoleGuid} was not found in directory");

            if (anRole.RoleServers.Count <= 1)
            {
                ips = null;
                return false;
            }

            ips = new List<string>();

            foreach (var serverInfo in anRole.RoleServers)
            {
                var ibOServer = Proxy.EntityManager.GetEntity<IBOServer>(serverInfo.Key);
                var binding = serverInfo.Value.NetworkBinding;

                // Takes the first interface whose MAC matches the role server's network binding.
                // An empty or null binding matches every interface, so the server's first
                // interface is used.
                var nic = ibOServer.NetworkInterfaces
                                .Where(nic => nic.MacAddress == binding || string.IsNullOrEmpty(binding))
                                .FirstOrDefault();

                if (nic != null && !string.IsNullOrEmpty(nic.IPv4))
                {                    
                    ips.Add(nic.IPv4);
                }
            }
            return true;
        }
    }


    public class SyncHostPeers : IStage
    {
        public SynchronizationStage Id => SynchronizationStage.HostPeers;

        IEnumerable<string> AlternativeIps { get; }

        SyncHostPeers(IEnumerable<string> AlternativeIps)
        {
            this.AlternativeIps = AlternativeIps;
        }

        public static IStage TryCreate(IDatastoreProxy proxy, Guid roleGuid)
        {
            var is_OK = new FailOverServerIpsFinder(proxy).GetIps(roleGuid, out var ips);
            // When GetIps returns false the list is null, but it is wrapped in a Skip that never
            // runs the stage.
            return Skip.WrapIfNot(is_OK, new SyncHostPeers(ips));
        }

        public async Task RunAsync(SyncContext sync, IRequestSender requestSender, CancellationToken cancel, Action<TimeSpan> keepalive)
        {
            // This guards the empty-list case, which arises when no role server yielded an IPv4
            // address.
            Developer.RaiseAttentionIfNot(AlternativeIps.Any(), "Role is not configured to listen to any IP");

            await requestSender.SendRequestAndWaitAsync(SetHostPeers.Create(AlternativeIps), cancel);

            // Add the current host as host peers
            await requestSender.SendRequestAndWaitAsync(AddCurrentHostAsHostPeers.Create(), cancel);
        }
    }
}
