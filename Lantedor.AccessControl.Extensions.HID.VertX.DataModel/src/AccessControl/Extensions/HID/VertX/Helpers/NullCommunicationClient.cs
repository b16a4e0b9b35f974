using System;
using System.Collections.Generic;
using System.Net;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.Interfaces;
using Lantedor.Sentinel.DeviceExtension.VertX.DataModel.Helpers;

namespace Lantedor.AccessControl.Extensions.HID.VertX.Helpers
{
    /// <summary>
    /// A <see cref="ICommunicationClient"/> implementation which does absolutly nothing.
    /// </summary>
    /// <remarks>
    /// To be used in place of a valid implementation.
    /// </remarks>
    public sealed class NullCommunicationClient : ICommunicationClient
    {
        #region ICommunicationClient Interface Members

        /// <summary>
        /// Every member is a no-op or returns a failure or empty value, so callers take their
        /// not-connected paths.
        /// </summary>
        public void OnConnectionLost()
        {
        }

        public void OnStateMachineMacAddressReceived(string fullMac)
        {
        }

        /// <summary>Event fired when the connection is lost.</summary>
        public event Lantedor.VoidDelegate ConnectionLost;

        /// <summary>Event fired when an error occurrs during connection or send/receive.</summary>
        public event Lantedor.VoidDelegate<bool> ConnectionError;

        /// <summary>Event fired when an OOB trace is received from the controller.</summary>
        public event Lantedor.VoidDelegate<string> TraceReceived;

        /// <summary>
        /// Event fired when trace information is available.
        /// The first parameter is the context of the trace (Hirsch, database etc).
        /// The second is the trace itself.
        /// </summary>
        public event Lantedor.VoidDelegate<string, string> Trace;

        public void Dispose(bool disposed)
        {
        }

        /// <summary>
        /// Always reports CannotConnect, so reconnect logic never believes it succeeded.
        /// </summary>
        public ConnectResult Reconnect()
        {
            return ConnectResult.CannotConnect;
        }

        public ConnectResult UpdateConnectionInfo(
            IPEndPoint iPEndPoint,
            string userName,
            string password)
        {
            return ConnectResult.CannotConnect;
        }

        public bool IsConnected
        {
            get { return false; }
        }

        public IPEndPoint LocalEndPoint
        {
            // Returns a new loopback endpoint with port 0 instead of null, so callers can read it
            // without a null check.
            get { return new IPEndPoint(IPAddress.Loopback, 0); }
        }

        public string MacAddress
        {
            get { return string.Empty; }
        }

        public void Disconnect()
        {
        }

        public bool RebootUnit()
        {
            return false;
        }

        public bool SendCommandWithResponse(string commandExpectingResponse, out string response, TimeSpan timeout)
        {
            // The out value is set to empty instead of null, so callers that ignore the false
            // return do not get a null string.
            response = string.Empty;
            return false;
        }

        public bool SendCommandWithResponse(string command, out string response)
        {
            response = string.Empty;
            return false;
        }

        public bool WaitForBootupCompletion()
        {
            return false;
        }

        /// <summary>
        /// This is a null (fake) client, and therefore has no memory to report
        /// </summary>
        /// <returns></returns>
        public List<KeyValuePair<string, int>> GetAvailableMemory()
        {
            return new List<KeyValuePair<string, int>>();
        }

        /// <summary>
        /// Gets the expansion type of this unit (if any exists).
        /// </summary>
        /// <returns>
        /// Returns <see cref="Common.Enumerations.Interfaces.ExpansionType.None"/> as this is just a faked communication client.
        /// </returns>
        public ExpansionType GetExpansionType()
        {
            return ExpansionType.None;
        }

        public Dictionary<BoardType, Common.DataTypes.BoardFirmwareLocation> GetFirmwareLocation()
        {
            return new Dictionary<BoardType, Common.DataTypes.BoardFirmwareLocation>();
        }

        public bool IsNetworkConnectionValid()
        {
            return false;
        }
        #endregion
    }
}
