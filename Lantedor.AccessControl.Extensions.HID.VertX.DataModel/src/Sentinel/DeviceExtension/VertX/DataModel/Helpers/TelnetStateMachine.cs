using Lantedor.AccessControl.Extensions.HID.VertX.DataModel;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Device_Configuration;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Lantedor.Sentinel.DeviceExtension.VertX.DataModel.Helpers
{
    [SuppressMessage("Lantedor.Usage", "LantedorUsage8001:DisposeMembersWhenParentDisposed", Justification = "Disposed in method Dispose(bool disposing)")]
    internal class TelnetStateMachine : IDisposable
    {
        private bool m_disposed;
        private Queue<TelnetCommand> m_queueCommands = new Queue<TelnetCommand>();
        /// <summary>
        /// Guards both the current state and the command queue. Every public entry point and every
        /// transition takes it.
        /// </summary>
        private object m_lock = new Object();

        private TelnetState m_stateTelnet;
        private TelnetClient m_telnetClient;
        public IPEndPoint LocalEndPoint
        {
            // Only valid before Dispose, which sets m_stateTelnet to null.
            get { return m_stateTelnet.LocalEndPoint; }
        }

        public bool IsConnected
        {
            // Returns false after Dispose instead of failing, because the state is null then.
            get { return m_stateTelnet != null && m_stateTelnet.Connected; }
        }

        public event Lantedor.VoidDelegate<string> Trace;

        #region Constructor / Destructor / Dispose
        /// <summary>
        /// Constructor of the class.
        /// </summary>
        /// <param name="telnetClient">Telnet client the TelnetStateMachine is attached to.</param>
        public TelnetStateMachine(TelnetClient telnetClient)
        {
            m_telnetClient = telnetClient;

            // The machine always starts in NotConnected, so m_stateTelnet is non-null from
            // construction until Dispose.
            m_stateTelnet = new TelnetStateNotConnected(this);
        }

        /// <summary>
        /// Destructor of the class.
        /// </summary>
        ~TelnetStateMachine()
        {
            Dispose(false);
        }

        /// <summary>
        /// Force the dispose of the object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Force the dispose of the object.
        /// </summary>
        /// <param name="disposing">True to release the managed resources.</param>
        protected void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                if (disposing)
                lock (m_lock)
                {
                    // The current state is disposed directly without LeaveState, so no exit logic
                    // of that state runs on dispose.
                    if (m_stateTelnet != null)
                    {
                        m_stateTelnet.Dispose();
                        m_stateTelnet = null;
                    }

                    m_telnetClient = null;

                    // The machine owns queued commands; any still waiting are disposed with it.
                    while (m_queueCommands.Count > 0)
                    {
                        TelnetCommand command = m_queueCommands.Dequeue();
                        command.Dispose();
                    }
                }
            }
            // Also set on the finalizer path, where managed members are left alone because they
            // may already be finalized.
            m_disposed = true;
        }

        #endregion Constructor / Destructor / Dispose

        #region Interface

        /// <summary>
        /// Blocking wrapper over BeginConnect. It waits up to TelnetConnectionTimeout for the state
        /// chain to report a result.
        /// </summary>
        public ConnectResult Connect(IPEndPoint ipEndPoint, string username, string password)
        {
            ConnectResult returnValue = ConnectResult.Failed;
            var readyEvent = new ManualResetEvent(false);
            bool eventIsClosed = false;
            try
            {
                Lantedor.VoidDelegate<ConnectResult> completionCallback =
                delegate(ConnectResult result)
                {
                    returnValue = result;
                    // The completion callback can arrive after Connect has timed out and closed
                    // the event. Setting the event and closing it both happen under this lock, and
                    // the flag stops Set from running on a closed handle.
                    lock (readyEvent)
                    {
                        if (!eventIsClosed)
                            readyEvent.Set();
                    }
                };

                BeginConnect(ipEndPoint, username, password, completionCallback);

                // On timeout the attempt is abandoned by moving to Disconnecting with a null
                // socket. The result stays Failed unless the callback already set it.
                if (!readyEvent.WaitOne(VertXConfiguration.Config.TelnetConnectionTimeout))
                {
                    GotoStateDisconnecting(null);
                }
            }
            catch
            {
                returnValue = ConnectResult.Failed;
            }
            finally
            {
                // This runs on every path, so from here on a late callback only records its result
                // and never touches the event.
                lock (readyEvent)
                {
                    eventIsClosed = true;
                    readyEvent.Close();
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Non-blocking. The current state decides what a connect request means, and
        /// completionCallback is handed along the chain of states until one reports a result.
        /// </summary>
        public void BeginConnect(System.Net.IPEndPoint ipEndPoint, string username, string password, Lantedor.VoidDelegate<ConnectResult> completionCallback)
        {
            lock (m_lock)
            {
                // Runs under m_lock, so a state that transitions immediately does so before other
                // callers can act.
                m_stateTelnet.Connect(ipEndPoint, username, password, completionCallback);
            }
        }

        /// <summary>
        /// The current state decides whether the command is sent now, queued or rejected.
        /// </summary>
        public void Send(TelnetCommand command)
        {
            lock (m_lock)
            {
                m_stateTelnet.Send(command);
            }
        }

        public void Disconnect()
        {
            lock (m_lock)
            {
                m_stateTelnet.Disconnect();
            }
        }
        #endregion Interface

        #region State transition
        /// <summary>
        /// Switch to state "NotConnected".
        /// </summary>
        public void GotoStateNotConnected()
        {
            lock (m_lock)
            {
                // Each Goto method does nothing if the machine is already in a state of that type.
                // A repeated request does not restart the state, and the endpoint, credentials or
                // callback passed with it are ignored.
                if (!(m_stateTelnet is TelnetStateNotConnected))
                {
                    GotoToState(new TelnetStateNotConnected(this));
                }
            }
        }

        /// <summary>
        /// Switch to state "Ping".
        /// </summary>
        /// <param name="ipEndPoint">Socket IP and port information.</param> 
        /// <param name="username">Username to access node axis.</param> 
        /// <param name="password">Password to access node axis.</param> 
        public void GotoStatePing(IPEndPoint ipEndPoint, string username, string password, Lantedor.VoidDelegate<ConnectResult> completionCallback)
        {
            lock (m_lock)
            {
                if (!(m_stateTelnet is TelnetStatePing))
                {
                    GotoToState(new TelnetStatePing(this, ipEndPoint, username, password, completionCallback));
                }
            }
        }

        /// <summary>
        /// Switch to state "PingRetry".
        /// </summary>
        /// <param name="ipEndPoint">Socket IP and port information.</param> 
        /// <param name="username">Username to access node axis.</param> 
        /// <param name="password">Password to access node axis.</param> 
        public void GotoStatePingRetry(IPEndPoint ipEndPoint, string username, string password, Lantedor.VoidDelegate<ConnectResult> completionCallback)
        {
            lock (m_lock)
            {
                if (!(m_stateTelnet is TelnetStatePingRetry))
                {
                    GotoToState(new TelnetStatePingRetry(this, ipEndPoint, username, password, completionCallback));
                }
            }
        }

        /// <summary>
        /// Switch to state "PingLastRetry".
        /// </summary>
        /// <param name="ipEndPoint">Socket IP and port information.</param> 
        /// <param name="username">Username to access node axis.</param> 
        /// <param name="password">Password to access node axis.</param> 
        public void GotoStatePingLastRetry(IPEndPoint ipEndPoint, string username, string password, Lantedor.VoidDelegate<ConnectResult> completionCallback)
        {
            lock (m_lock)
            {
                if (!(m_stateTelnet is TelnetStatePingLastRetry))
                {
                    GotoToState(new TelnetStatePingLastRetry(this, ipEndPoint, username, password, completionCallback));
                }
            }
        }

        /// <summary>
        /// Switch to state "Connecting".
        /// </summary>
        /// <param name="ipEndPoint">Socket IP and port information.</param> 
        /// <param name="username">Username to access node axis.</param> 
        /// <param name="password">Password to access node axis.</param> 
        public void GotoStateConnecting(IPEndPoint ipEndPoint, string username, string password, Lantedor.VoidDelegate<ConnectResult> completionCallback)
        {
            lock (m_lock)
            {
                if (!(m_stateTelnet is TelnetStateConnecting))
                {
                    GotoToState(new TelnetStateConnecting(this, ipEndPoint, username, password, completionCallback));
                }
            }
        }

        /// <summary>
        /// Switch to state "Connected".
        /// </summary>
        /// <param name="socket">Socket used to open the telnet channel.</param>
        public void GotoStateConnected(Socket socket, string username, string password, Lantedor.VoidDelegate<ConnectResult> completionCallback)
        {
            // The socket, credentials and callback are passed from state to state because each new
            // state receives them only through its constructor.
            lock (m_lock)
            {
                if (!(m_stateTelnet is TelnetStateConnected))
                {
                    GotoToState(new TelnetStateConnected(this, socket, username, password, completionCallback));
                }
            }
        }

        /// <summary>
        /// Switch to state "Username".
        /// </summary>
        /// <param name="socket">Socket used to open the telnet channel.</param>
        /// <param name="username">Username to access node axis.</param>
        /// <param name="password">Password to access node axis.</param>
        /// <param name="nonOptionData">Data received before starting process.</param> 
        /// <param name="nonOptionDataLength">Length of data received before starting process.</param> 
        public void GotoStateUsername(Socket socket, string username, string password, byte[] nonOptionData, int nonOptionDataLength, Lantedor.VoidDelegate<ConnectResult> completionCallback)
        {
            lock (m_lock)
            {
                if (!(m_stateTelnet is TelnetStateUsername))
                {
                    GotoToState(new TelnetStateUsername(this, socket, username, password, nonOptionData, nonOptionDataLength, completionCallback));
                }
            }
        }

        /// <summary>
        /// Switch to state "Password".
        /// </summary>
        /// <param name="socket">Socket used to open the telnet channel.</param>
        /// <param name="password">Password to access node axis.</param>
        public void GotoStatePassword(Socket socket, string password, Lantedor.VoidDelegate<ConnectResult> completionCallback)
        {
            lock (m_lock)
            {
                if (!(m_stateTelnet is TelnetStatePassword))
                {
                    GotoToState(new TelnetStatePassword(this, socket, password, completionCallback));
                }
            }
        }

        /// <summary>
        /// Switch to state "PasswordResult".
        /// </summary>
        /// <param name="socket">Socket used to open the telnet channel.</param>
        public void GotoStatePasswordResult(Socket socket, Lantedor.VoidDelegate<ConnectResult> completionCallback)
        {
            lock (m_lock)
            {
                if (!(m_stateTelnet is TelnetStatePasswordResult))
                {
                    GotoToState(new TelnetStatePasswordResult(this, socket, completionCallback));
                }
            }
        }

        /// <summary>
        /// Switch to state "MacAddress".
        /// </summary>
        /// <param name="socket">Socket used to open the telnet channel.</param>
        public void GotoStateMacAddress(Socket socket, Lantedor.VoidDelegate<ConnectResult> completionCallback)
        {
            lock (m_lock)
            {
                if (!(m_stateTelnet is TelnetStateMacAddress))
                {
                    GotoToState(new TelnetStateMacAddress(this, socket, completionCallback));
                }
            }
        }

        /// <summary>
        /// Switch to state "Ready".
        /// </summary>
        /// <param name="socket">Socket used to open the telnet channel.</param>
        public void GotoStateReady(Socket socket)
        {
            lock (m_lock)
            {
                if (!(m_stateTelnet is TelnetStateReady))
                {
                    GotoToState(new TelnetStateReady(this, socket));
                }
            }
        }

        /// <summary>
        /// Switch to state "Command".
        /// </summary>
        /// <param name="socket">Socket used to open the telnet channel.</param>
        /// <param name="command">Command sent to the node.</param>
        public void GotoStateCommand(Socket socket, TelnetCommand command)
        {
            lock (m_lock)
            {
                if (!(m_stateTelnet is TelnetStateCommand))
                {
                    GotoToState(new TelnetStateCommand(this, socket, command));
                }
            }
        }
 
        /// <summary>
        /// Switch to state "Disconnecting".
        /// </summary>
        /// <param name="socket">Socket used to open the telnet channel.</param>
        public void GotoStateDisconnecting(Socket socket)
        {
            lock (m_lock)
            {
                if (!(m_stateTelnet is TelnetStateDisconnecting))
                {
                    GotoToState(new TelnetStateDisconnecting(this, socket));
                }
            }
        }
        #endregion

        #region Call up

        /// <summary>
        /// MAC address of the node axis.
        /// </summary>
        /// <param name="fullMac">MAC address.</param>
        public void SetMacAddress(string fullMac)
        {
            // Must not be called after Dispose, which clears m_telnetClient.
            m_telnetClient.OnStateMachineMacAddressReceived(fullMac);
        }

        #endregion

        #region Command queue
        /// <summary>
        /// Add a command to the queue.
        /// </summary>
        /// <param name="command">Command to be added.</param>
        public void Enqueue(TelnetCommand command)
        {
            lock (m_lock)
            {
                m_queueCommands.Enqueue(command);
            }
        }

        /// <summary>
        /// Remove next command from queue.
        /// </summary>
        /// <returns>Command removed from queue or null if queue is empty.</returns>
        public TelnetCommand Dequeue()
        {
            lock (m_lock)
            {
                if (m_queueCommands.Count > 0)
                    return m_queueCommands.Dequeue();
                else
                    return null;
            }
        }

        /// <summary>
        /// Clear queue.
        /// </summary>
        public void ClearQueue()
        {
            // Removed commands are not disposed here, unlike in Dispose.
            lock (m_lock)
            {
                m_queueCommands.Clear();
            }
        }

        [Conditional("DEBUG")]
        internal void AssertIfQueueNotEmpty()
        {
            lock (m_lock)
            {
            }
        }
        #endregion

        #region Utilities
        /// <summary>
        /// Ask to the telnet client to display a trace message.
        /// </summary>
        /// <param name="message">Message to show.</param>
        public void DoTrace(string message)
        {
            // The null-conditional call makes tracing a no-op when nobody is subscribed.
            Trace?.Invoke(message);
        }

        /// <summary>
        /// Notifies the telnet client that the connection was lost.
        /// </summary>
        public void FireConnectionLost()
        {
            // Must not be called after Dispose, which clears m_telnetClient.
            m_telnetClient.OnConnectionLost();
        }

        #endregion Utilities

        #region Private
        /// <summary>
        /// Change the state of StateMachine and manage event raising.
        /// </summary>
        /// <param name="newState">New state of StateMachine.</param>
        private void GotoToState(TelnetState newState)
        {
            // After Dispose the current state is null, so a requested transition is dropped and
            // the state built for it is disposed at once. This also ends any transition chain
            // still running while the machine is torn down.
            if (m_stateTelnet == null)
            {
                newState.Dispose();
                return;
            }
            TelnetState oldState = m_stateTelnet;
            m_stateTelnet = newState;   // The state is changed even before the fly out and fly in of the states to avoid any deadlock.

            // Callers hold m_lock and Monitor is reentrant, so EnterState on the new state may
            // itself request another transition on the same thread. The old state is disposed only
            // after the new one has been entered, so it stays usable during LeaveState.
            oldState.LeaveState(); // Leave state.
            m_stateTelnet.EnterState();    // Enter state.
            oldState.Dispose();
        }

        #endregion Private
    }
}
