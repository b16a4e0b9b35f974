/*
 * Runs UDP discovery for SMC units by broadcasting a fixed request packet and running a background
 * receive loop that parses each reply and hands it to a callback. The constructor binds the
 * socket, reads the enable flag and, if discovery is enabled, starts the loop. TriggerDiscovery
 * posts a message that the base class dispatches to Handle, which sends from the same socket, so
 * replies arrive where the loop listens. Stop ends the loop by setting the stop flag and closing
 * the socket.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Lantedor.AccessControl.Utils;
using Lantedor.Threading.Tasks;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Workflows
{
    /// <summary>
    /// The state type is int and Handle always returns the state it was given, so the service never
    /// changes state; Trigger is the only message posted.
    /// </summary>
    public class Agent : StatefulMessageBasedServiceAutoDispatch<Agent.Request, int, Agent.Trigger>
    {
        private readonly int m_discoveryUdpPort;
        private readonly UdpClient m_client;
        private readonly VoidDelegate<DiscoveryData> m_onDiscover;
        private readonly IPAddress m_localAddress;
        /// <summary>
        /// Volatile because Stop writes it on the caller's thread while the receive loop reads it
        /// on another.
        /// </summary>
        private volatile bool m_stopped;
        private readonly bool m_enabled;

        public Agent(IPAddress localAddress, int discoveryPort, VoidDelegate<DiscoveryData> onDiscover)
            : base("SMCDiscover", 0, null)
        {
            m_discoveryUdpPort = discoveryPort;
            m_localAddress = localAddress;
            // Port 0 lets the OS pick a free local port; because Handle sends from this client,
            // unit replies come back to this port.
            m_client = new UdpClient(new IPEndPoint(localAddress, 0));
            m_onDiscover = onDiscover;
            // Any failure while reading the setting leaves discovery enabled, such as a missing
            // config file, section or key, or a value that does not parse.
            try
            {
                var myAssemblyLocation = System.Reflection.Assembly.GetExecutingAssembly().Location;
                var config = ConfigurationManager.OpenExeConfiguration(myAssemblyLocation);
                var appSettings = (ClientSettingsSection)config.GetSectionGroup("applicationSettings").Sections["SMCExtension"];
                var discoveryElem = appSettings.Settings.Get("discoveryEnabled");
                // The value is taken from the last child node of the setting's XML and must parse
                // as a bool ("true" or "false", case-insensitive).
                m_enabled = bool.Parse(discoveryElem.Value.ValueXml.LastChild.Value);
            }
            catch
            {
                m_enabled = true;
            }
            Initialize();
        }

        private void Initialize()
        {
            if (!m_enabled)
                return;
            // The loop runs in the background, so the constructor returns at once.
            Task.Factory.StartNew(() => DoDiscovery());
        }

        public void Stop()
        {
            Dispose();
            // The flag is set before the socket is closed, so when the pending ReceiveAsync fails,
            // the outer catch logs it and the while condition ends the loop instead of receiving
            // again.
            m_stopped = true;
            m_client.Close();
        }

         private async Task DoDiscovery()
         {
             Logger.TraceDebug("ReceiveDiscovery loop started.");
             while (!m_stopped)
             {
                 try
                 {
                     var result = await m_client.ReceiveAsync();
                     var remote = result.RemoteEndPoint;
                     Logger.TraceDebug("ReceiveDiscovery loop read a response off the network.");
                     try
                     {
                         var interpreted = DiscoveryPacket.TryGetResponse(result.Buffer, remote);
                         Logger.TraceDebug(interpreted.ToString());

                         // The callback runs on the thread pool so a slow handler does not delay
                         // the next receive; the continuation logs any fault together with the
                         // parsed data.
                         Task.Run(() => { m_onDiscover?.Invoke(interpreted); })
                             .ContinueWith(t =>
                             {
                                 if (t.Status != TaskStatus.RanToCompletion)
                                 {
                                     var agg = t.Exception?.Flatten();
                                     if (agg != null)
                                     {
                                         Logger.Warning?.Trace(agg, "Could not complete unit discovery for {0}",
                                             interpreted);
                                     }
                                 }
                             }).FireAndForget();
                     }
                     catch (Exception e)
                     {
                         Logger.TraceInformation("Unable to process discovery response: {0}", e.Message);
                         continue;
                     }
                 }

                 catch (Exception e)
                 {
                     // Receive errors are logged and the loop tries again unless Stop has set the
                     // flag.
                     Logger.TraceInformation("DoDiscovery task stopped with exception {0}", e.Message);
                 }
             }
         }


        protected override async Task<int> Handle(int enteringState, Trigger message)
        {
            IEnumerable<IPAddress> targetAddresses;
            // With a specific local address, the request goes to the limited broadcast address
            // through that interface; when bound to Any, it goes to each address returned by
            // Helpers.GetAllBroadcasts.
            if (!m_localAddress.Equals(IPAddress.Any))
            {
                targetAddresses = new[] { IPAddress.Broadcast };
            }
            else
            {
                targetAddresses = Helpers.GetAllBroadcasts();
            }

            foreach (var targetAddress in targetAddresses)
            {
                Logger.TraceDebug(string.Format("About to send a discovery packet to {0}:{1}", targetAddress, m_discoveryUdpPort));
                var discoveryData = DiscoveryPacket.Instance;
                // A failed send to one target is logged and does not stop sends to the remaining
                // targets.
                try
                {
                    await m_client.SendAsync(discoveryData, discoveryData.Length, new IPEndPoint(targetAddress, m_discoveryUdpPort));
                    Logger.TraceDebug("Sent a discovery packet.");
                }
                catch (Exception e)
                {
                    Logger.Info?.Trace(e, "Could not send discovery packet");
                }
            }

            return enteringState;
        }

        public void TriggerDiscovery()
        {
            // Returns immediately; the packets are sent later, when the base class dispatches the
            // Trigger to Handle.
            Post(new Trigger());
        }

        #region Messages

        public class Request
        {
        }

        public sealed class Trigger : Request
        {
        }

        #endregion
    }
}
