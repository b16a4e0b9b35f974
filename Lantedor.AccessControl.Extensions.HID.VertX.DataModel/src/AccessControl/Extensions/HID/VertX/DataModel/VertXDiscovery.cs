/*
 * Finds VertX units on the local network over UDP. Init binds a UDP socket with broadcast enabled
 * to an IPv4 address and starts an asynchronous receive loop. TriggerDiscovery sends the ASCII
 * discovery command to broadcast addresses, and each reply that ReadReady receives goes to
 * ProcessVertXDiscovery, which parses it into Descriptor objects and raises OnUnitFound. All three
 * share the socket in m_discoverySocket: a send or receive failure closes it and sets the field to
 * null, and the next TriggerDiscovery rebuilds it through Init with the last bound address.
 */
namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel
{
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Text.RegularExpressions;
    using Lantedor.Diagnostics;
    using Lantedor.Diagnostics.Logging;
    using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
    using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Device_Configuration;
    using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors;
    using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
    using EtwLog;
    using Lantedor.AccessControl.Utils;

    public class VertXDiscovery : IDeviceDiscovery, IDisposable
    {
        /// <summary>
        /// Carries the socket and its own 256-byte buffer into each receive callback, so at most
        /// 256 bytes of a reply are read.
        /// </summary>
        private class TAsyncState
        {
            #region Fields

            public readonly byte[] m_aData;
            public readonly Socket m_oSocket;

            #endregion Fields

            #region Constructors

            public TAsyncState(Socket oSocket)
            {
                m_oSocket = oSocket;
                m_aData = new byte[256];
            }
            #endregion Constructors
        }
        public const string VERTX_UDPCOMMAND_DISCOVERY = "discover;013;";
        /// <summary>
        /// Used only as the target port for the simulator send; broadcasts go to DiscoveryPort.
        /// </summary>
        public static readonly ushort VERTX_DISCOVERYPORT = 4070;

        /// <summary>
        /// Holds the last address given to Init, so TriggerDiscovery can rebuild the socket on the
        /// same interface after a failure; before any Init it is IPAddress.Any.
        /// </summary>
        private IPAddress m_bindedToIPAddress = IPAddress.Any;
        private bool m_disposed;
        private Socket m_discoverySocket;

        private static ILogger s_logger = EtwLog.LogManager.GetClassLogger<VertXLogger>(typeof(VertXDiscovery), VertXLogger.Log);
        /// <summary>
        /// Set by every constructor call, so Instance returns the most recently constructed object.
        /// </summary>
        private static VertXDiscovery s_oInstance;

        /// <summary>
        /// Serves two purposes: it is the port broadcasts are sent to, and replies from any other
        /// source port are dropped. If it is never set it stays 0.
        /// </summary>
        public int DiscoveryPort { get; set; }

        /// <inheritdoc cref="IDeviceDiscovery.OnUnitFound" />
        public event Lantedor.VoidDelegate<IDeviceExtensionDescriptor> OnUnitFound;

        #region Implemented Interfaces

        #region IDisposable

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The field is cleared before Close, so the receive callback that the close completes has
        /// no socket left to close again. Any call after the first does nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (m_disposed) return;
            if (disposing)
            {
                var discoverySocket = this.m_discoverySocket;
                this.m_discoverySocket = null;
                discoverySocket?.Close();
            }
            m_disposed = true;
        }

        #endregion IDisposable

        #region IDeviceDiscovery Interface

        /// <inheritdoc cref="IDeviceDiscovery.Init(IPAddress, System.Nullable{Guid})" />
        public bool Init(IPAddress oBindedToIPAddress, Guid? roleRestriction)
        {
            // Only IPv4 is supported.
            if (oBindedToIPAddress.AddressFamily != AddressFamily.InterNetwork)
                return true;

            // Keeps a copy of the address bytes for later re-initialisation.
            this.m_bindedToIPAddress = new IPAddress(oBindedToIPAddress.GetAddressBytes());
            try
            {
                Socket discoverySocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                // Port 0 lets the OS pick a local port, and replies come back to that port.
                discoverySocket.Bind(new IPEndPoint(oBindedToIPAddress, 0));
                discoverySocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, true);

                EndPoint oRemoteEndpoint = new IPEndPoint(IPAddress.Any, 0);
                TAsyncState oState = new TAsyncState(discoverySocket);

                // The receive is armed before the socket is published in the field.
                oState.m_oSocket.BeginReceiveFrom(oState.m_aData, 0, oState.m_aData.Length, SocketFlags.None,
                                                  ref oRemoteEndpoint, ReadReady, oState);
                this.m_discoverySocket = discoverySocket;

                return true;
            }
            catch
            {
                // On failure the socket from any earlier Init is closed and cleared, the new
                // socket is not stored, and false is returned.
                if (m_discoverySocket != null)
                    m_discoverySocket.Close();
                m_discoverySocket = null;
                return false;
            }
        }

        #endregion IDeviceDiscovery Interface

        #endregion Implemented Interfaces

        #region Overrides

        public override string ToString()
        {
            return "VertX (" + DiscoveryPort + ")";
        }

        #endregion

        #region Public methods

        public VertXDiscovery()
        {
            VertXDiscovery.s_oInstance = this;
        }


        public static VertXDiscovery Instance
        {
            get { return VertXDiscovery.s_oInstance; }
        }

        /// <inheritdoc cref="IDeviceDiscovery.TriggerDiscovery" />
        public bool TriggerDiscovery()
        {
            // Covers both a socket that was never created and one dropped after an error. The
            // result of Init is ignored; the null check below decides whether anything is sent.
            if (this.m_discoverySocket == null)
            {
                // Initialize in "all roles" mode.
                this.Init(this.m_bindedToIPAddress, Guid.Empty);
            }

            var socket = this.m_discoverySocket;
            bool isOk = false;
            if (socket != null)
            {
                try
                {
                    IPEndPoint oBindedEndpoint = (IPEndPoint)socket.LocalEndPoint;
                    var byData = System.Text.Encoding.ASCII.GetBytes(VERTX_UDPCOMMAND_DISCOVERY);

                    // A socket bound to Any sends to every broadcast address from
                    // Helpers.GetAllBroadcasts. A socket bound to a specific address sends only to
                    // 255.255.255.255.
                    IEnumerable<IPAddress> broadcastAddresses = oBindedEndpoint.Address.Equals(IPAddress.Any) ? Lantedor.AccessControl.Utils.Helpers.GetAllBroadcasts() : new[] { IPAddress.Broadcast };

                    foreach (var broadcastAddress in broadcastAddresses)
                    {
                        // Send to whoever is listening.
                        IPEndPoint oTargetEndpoint = new IPEndPoint(broadcastAddress, this.DiscoveryPort);
                        s_logger.TraceDebug(string.Format("Sending VertX discovery packet from interface {0}:{1} to {2}:{3}", oBindedEndpoint.Address, oBindedEndpoint.Port, oTargetEndpoint.Address, oTargetEndpoint.Port));
                        socket.SendTo(byData, oTargetEndpoint);
                    }

                    // The simulator target uses the fixed VERTX_DISCOVERYPORT. An unparsable
                    // configured address makes IPAddress.Parse throw, and the socket is then
                    // dropped like any other send failure.
                    if (VertXConfiguration.Config.EnableSimulator)
                    {
                        socket.SendTo(System.Text.Encoding.ASCII.GetBytes(VERTX_UDPCOMMAND_DISCOVERY), new IPEndPoint(IPAddress.Parse(VertXConfiguration.Config.SimulatedDiscoveryGatewayIp), (int)VertXDiscovery.VERTX_DISCOVERYPORT));
                    }
                    isOk = true;
                }
                catch
                {
                    // Any send failure closes and clears the shared socket and returns false. The
                    // next call re-runs Init.
                    if (m_discoverySocket != null)
                    {
                        try
                        {
                            m_discoverySocket.Close();
                        }
                        catch
                        { }
                    }
                    m_discoverySocket = null;
                }
            }
            return isOk;
        }


        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Needs at least six fields after splitting on the delimiter; with fewer it returns null.
        /// Field 4 picks the board type, and the first matching test wins: for example "X-V2000"
        /// gives V2000, "E4xx" gives Edge, and anything else gives Unknown. Fields 0, 2 and 1 are
        /// passed to Descriptor in that order. Field 3 must be an integer; otherwise the exception
        /// is logged and null is returned.
        /// </summary>
        private static Descriptor ParseDiscoveryString(string sDiscoveryString, params char[] cDelimitor)
        {
            Descriptor oCurrent = null;
            if (sDiscoveryString != null)
            {
                string[] aArgs = sDiscoveryString.Split(cDelimitor);

                if (aArgs.Length > 5)
                {
                    try
                    {
                        var boardType = BoardType.Unknown;
                        if (aArgs[4].EndsWith("V1000"))
                        {
                            boardType = BoardType.V1000;
                        }
                        else if (aArgs[4].EndsWith("V2000"))
                        {
                            boardType = BoardType.V2000;
                        }
                        else if (aArgs[4].StartsWith("E4"))
                        {
                            boardType = BoardType.Edge;
                        }
                        else if (aArgs[4].StartsWith("EH"))
                        {
                            boardType = BoardType.EdgeEvo;
                        }

                        oCurrent = new Descriptor(aArgs[0], aArgs[2], aArgs[1],
                            int.Parse(aArgs[3]), boardType, aArgs[5]);
                    }
                    catch (Exception e)
                    {
                        s_logger.TraceInformation(e, "Error: VertXDiscovery.ParseDiscoveryString - Error Parsing: " + sDiscoveryString);
                    }
                }
            }

            return oCurrent;
        }

        private void ProcessVertXDiscovery(byte[] aDataBuffer, int nRcvd, IPEndPoint oUnitIP)
        {
            // Only replies sent from DiscoveryPort are accepted.
            if (oUnitIP.Port != DiscoveryPort)
                return;

            // With no subscriber the reply is not parsed at all.
            if (OnUnitFound == null)
            {
                return;
            }

            string unitData = System.Text.Encoding.ASCII.GetString(aDataBuffer, 0, nRcvd);

            if (unitData.Length > 0)
            {
                // One datagram can hold several records, separated by the literal text
                // "discovered"; empty pieces are removed.
                var newLine = new string[] { "discovered" };

                foreach (var info in unitData.Split(newLine, StringSplitOptions.RemoveEmptyEntries))
                {
                    // The regex is not anchored, so one digit among characters 1 to 3 is enough.
                    // The first character is the field delimiter. For ";123;f0;f1;f2;f3;f4;f5" the
                    // delimiter is ';' and parsing starts at index 5, giving "f0;f1;f2;f3;f4;f5".
                    if (info.Length > 4 && Regex.IsMatch(info.Substring(1, 3), @"(\d)+"))
                    {
                        Descriptor newUnit = ParseDiscoveryString(info.Substring(5), info[0]);
                        if (newUnit != null)
                        {
                            newUnit.DiscoveryPort = this.DiscoveryPort;
                            if (string.IsNullOrEmpty(newUnit.Nickname))
                            {
                                newUnit.Nickname = string.Format("VertX {0}", newUnit.PhysicalAddress);
                            }

                            // This only writes an event-log entry; the unit is still reported.
                            if (newUnit.PhysicalAddress.Contains("00:00:00"))
                            {
                                EventLogService.WriteInformationEntryFormat(@"Found ""00:00:00"" in MAC Address of VertX Unit {0}. Data received: ""{1}"".", newUnit.Nickname, unitData);
                            }

                            // The unit is raised only when its reported IP address is non-empty
                            // and parses; otherwise a warning with the raw data is logged.
                            if (!(string.IsNullOrEmpty(newUnit.DiscoveredIPAddress) || !IPAddress.TryParse(newUnit.DiscoveredIPAddress, out var unitIP)))
                            {
                                oUnitIP = new IPEndPoint(unitIP, newUnit.ControlPort);

                                OnUnitFound?.Invoke(newUnit);
                            }
                            else
                            {
                                EventLogService.WriteWarningEntryFormat(@"Failed to transform ""{0}"" into an IP address for VertX Unit ""{1}"". Data received: ""{2}""", newUnit.DiscoveredIPAddress ?? "<null>", newUnit.Nickname, unitData);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Completes one receive, re-arms the next receive, and only then processes the data. The
        /// buffer being processed therefore belongs to the finished state and is never reused by
        /// the new receive.
        /// </summary>
        private void ReadReady(IAsyncResult ar)
        {
            TAsyncState oState = ar.AsyncState as TAsyncState;

            int nRcvd = 0;
            IPEndPoint oRemote = null;
            byte[] aData = null;
            try
            {
                try
                {
                    IPEndPoint oRealRemote = new IPEndPoint(IPAddress.Any, 0);
                    EndPoint oBoxedRemote = oRealRemote as EndPoint;
                    nRcvd = oState.m_oSocket.EndReceiveFrom(ar, ref oBoxedRemote);
                    oRemote = oBoxedRemote as IPEndPoint;
                    aData = oState.m_aData;
                }
                catch (SocketException)
                {
                    nRcvd = 0;
                    oRemote = null;
                    aData = null;
                }
                catch (ObjectDisposedException)
                {
                    nRcvd = 0;
                    oRemote = null;
                    aData = null;
                }

                // A new state object gives the next receive a fresh buffer, so it cannot overwrite
                // aData while that data is parsed.
                oState = new TAsyncState(oState.m_oSocket);
                EndPoint oRemoteEndpoint = new IPEndPoint(IPAddress.Any, 0);
                oState.m_oSocket.BeginReceiveFrom(oState.m_aData, 0, oState.m_aData.Length, SocketFlags.None,
                                                  ref oRemoteEndpoint,
                                                  ReadReady, oState);
            }
            catch
            {
                if (m_discoverySocket != null)
                {
                    try
                    {
                        m_discoverySocket.Close();
                    }
                    catch
                    { }
                }
                m_discoverySocket = null;
            }

            // Processing runs outside the try blocks, after the next receive is already pending.
            if (nRcvd > 0 && oRemote != null)
                ProcessVertXDiscovery(aData, nRcvd, oRemote);
        }

        #endregion Private methods
    }
}
