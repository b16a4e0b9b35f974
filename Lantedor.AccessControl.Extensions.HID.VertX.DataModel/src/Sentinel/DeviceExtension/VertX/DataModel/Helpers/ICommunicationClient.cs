/*
 * Declares the contract for a client that manages a network connection to a controller, sends text
 * commands and reads their replies, and queries details of the unit such as memory, expansion type
 * and firmware locations. Connection failures and trace text are raised as events. The last two
 * methods are entry points through which a state machine reports connection loss and a MAC address
 * back to the client.
 */
#region Using Directives
using Lantedor.AccessControl.Extensions.HID.VertX.Common;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.DataTypes;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.Interfaces;

using System;
using System.Collections.Generic;
using System.Net;
#endregion

namespace Lantedor.Sentinel.DeviceExtension.VertX.DataModel.Helpers
{
    public interface ICommunicationClient
    {
        #region Events
        /// <summary>Occurs when [connection lost].</summary>
        event VoidDelegate ConnectionLost;

        /// <summary>Occurs when [connection error].</summary>
        event VoidDelegate<bool> ConnectionError;

        /// <summary>Occurs when [trace received].</summary>
        event VoidDelegate<string> TraceReceived;

        /// <summary>Occurs when [trace].</summary>
        event VoidDelegate<string, string> Trace;
        #endregion

        #region IDisposable
        void Dispose(bool disposed);
        #endregion

        #region Public
        ConnectResult Reconnect();
        /// <summary>
        /// Takes a new endpoint and credentials, and reports the outcome with the same result type
        /// as Reconnect.
        /// </summary>
        ConnectResult UpdateConnectionInfo(IPEndPoint iPEndPoint, string userName, string password);

        void Disconnect();

        /// <summary>
        /// The local endpoint used to communicate with the controller.
        /// </summary>
        IPEndPoint LocalEndPoint { get; }

        bool RebootUnit();
        /// <summary>
        /// The bool tells whether the command succeeded, and the reply text comes back through the
        /// out parameter. This overload lets the caller limit the wait with a timeout.
        /// </summary>
        bool SendCommandWithResponse(string commandExpectingResponse, out string response, TimeSpan timeout);
        bool SendCommandWithResponse(string command, out string response);
        bool WaitForBootupCompletion();

        /// <summary>
        /// A list of pairs rather than a dictionary, so the same name may appear more than once.
        /// </summary>
        List<KeyValuePair<string, int>> GetAvailableMemory();

        ExpansionType GetExpansionType();

        /// <summary>
        /// Keyed by board type, so there is at most one firmware location for each board type.
        /// </summary>
        Dictionary<BoardType, BoardFirmwareLocation> GetFirmwareLocation();

        bool IsNetworkConnectionValid();
        #endregion

        #region Properties
        /// <summary>Gets a value indicating whether this instance is connected.</summary>
        bool IsConnected { get; }

        /// <summary>Gets the mac address.</summary>
        string MacAddress { get; }
        #endregion

        #region Events reported by the StateMachine Actor
        void OnConnectionLost();
        void OnStateMachineMacAddressReceived(string fullMac);
        #endregion
    }
}
