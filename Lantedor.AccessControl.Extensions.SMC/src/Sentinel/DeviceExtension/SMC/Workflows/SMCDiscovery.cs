/*
 * Adapts Agent to IDeviceDiscovery: Init creates an Agent bound to the given address and
 * DiscoveryPort, and each reply becomes an SMCDescriptor raised through OnUnitFound. A static map
 * keyed by serial and a static trigger event are shared by every instance. This lets TryDiscover
 * make all initialized instances broadcast and divert the reply for one serial to a one-shot
 * callback instead of OnUnitFound. Dispose unhooks from the static event and stops the agent.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Threading.Tasks;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Workflows
{
    internal class SMCDiscovery : IDeviceDiscovery
    {
        public const int SMC_DEFAULT_DISCOVERY_PORT = 2000;
        private bool m_fDisposed;
        private Agent m_discoveryAgent;
        /// <summary>
        /// Shared by all instances; there is at most one callback per serial, and a later
        /// registration replaces an earlier one.
        /// </summary>
        private static ConcurrentDictionary<string, VoidDelegate<DiscoveryData>> s_interceptMap =
            new ConcurrentDictionary<string, VoidDelegate<DiscoveryData>>();
        private readonly ILogger m_logger;

        public SMCDiscovery()
        {
            // A no-op handler means OnUnitFound is never null when ReceivedDiscoveryInformation
            // raises it.
            OnUnitFound += descriptor =>
            {
            };
            m_logger = GlobalLogManager.GetClassLogger(typeof(SMCDiscovery));
        }

        private static event VoidDelegate _triggerAllDiscovery;

        public static VoidDelegate TryDiscover(string serial, VoidDelegate<DiscoveryData> callback)
        {
            s_interceptMap[serial] = callback;

            _triggerAllDiscovery?.Invoke();

            // The returned delegate unregisters the callback; if a later TryDiscover replaced it
            // for the same serial, the removed entry is put back so the newer registration
            // survives.
            return () =>
            {
                VoidDelegate<DiscoveryData> _;
                if (s_interceptMap.TryRemove(serial, out _) && _ != callback)
                {
                    s_interceptMap[serial] = _;
                }
            };
        }

        public int DiscoveryPort { get; set; }

        public override string ToString()
        {
            return "SCL Discovery (" + DiscoveryPort + ")";
        }

        private void DoTriggerDiscovery()
        {
            TriggerDiscovery();
        }

        public void Dispose()
        {
            if (!m_fDisposed)
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }

        #region IDeviceDiscovery Members

        public event VoidDelegate<IDeviceExtensionDescriptor> OnUnitFound;

        public bool Init(IPAddress oBoundToIPAddress, Guid? roleRestriction)
        {
            m_logger.TraceDebug("Init: Local({0}), Role({1})", oBoundToIPAddress, roleRestriction);

            if (m_discoveryAgent != null)
            {
                m_logger.TraceDebug("Re-init, stopping previous instance");
                m_discoveryAgent.Stop();
            }
            // DiscoveryPort must be set before Init, because the Agent copies it.
            m_discoveryAgent = new Agent(oBoundToIPAddress, DiscoveryPort, onDiscover: ReceivedDiscoveryInformation);

            // Removing the handler first keeps exactly one subscription across repeated Init
            // calls.
            _triggerAllDiscovery -= DoTriggerDiscovery;
            _triggerAllDiscovery += DoTriggerDiscovery;

            return true;
        }

        public void ReceivedDiscoveryInformation(DiscoveryData data)
        {
            var descr = new SMCDescriptor(DiscoveryPort, data.Serial, data.RequestBase, 2, data.EndPoint.Address);
            descr.FirmwareVersion = data.FirmwareVersion;

            VoidDelegate<DiscoveryData> interceptor = null;
            // TryRemove makes interception one-shot: the interceptor receives the raw
            // DiscoveryData and OnUnitFound is not raised for that reply.
            if (s_interceptMap.TryRemove(data.Serial, out interceptor))
            {
                m_logger.TraceDebug("Intercepted produced data");
                interceptor(data);
                return;
            }

            this.OnUnitFound((IDeviceExtensionDescriptor)descr);
        }

        public void UpdateLocalBindAddress(IPAddress localAddress)
        {
            Init(localAddress, roleRestriction: null);
        }

        public bool TriggerDiscovery()
        {
            if (m_discoveryAgent == null)
            {
                return false;
            }

            m_discoveryAgent.TriggerDiscovery();
            return true;
        }

        #endregion IDeviceDiscovery Members

        #region Private Members

        private void Dispose(bool fDisposing)
        {
            if (fDisposing && !m_fDisposed)
            {
                // Unhooking stops the static event from reaching, and keeping alive, a disposed
                // instance.
                _triggerAllDiscovery -= DoTriggerDiscovery;

                m_discoveryAgent?.Stop();
                m_discoveryAgent = null;

                m_fDisposed = true;
            }
        }

        #endregion Private Members
    }
}
