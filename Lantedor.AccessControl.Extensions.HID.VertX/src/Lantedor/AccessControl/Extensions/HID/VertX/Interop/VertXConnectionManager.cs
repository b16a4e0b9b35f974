using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading;
using Lantedor.AccessControl.Extensions.HID.VertX.Common;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Builder;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Api;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Device_Configuration;
using Lantedor.Sentinel.DeviceExtension.VertX;
using Lantedor.Sentinel.DeviceExtension.VertX.Api.Configurations;

namespace Lantedor.AccessControl.Extensions.HID.VertX.Interop
{
  /// <summary>
  /// Manages VertX connections
  /// </summary>
  public class VertXConnectionManager
  {
    #region Fields

    /// <summary>
    /// Instance of VertX connection manager
    /// </summary>
    public static readonly VertXConnectionManager Instance = new VertXConnectionManager();

    /// <summary>
    /// Provides a queue to hold pending alarms
    /// </summary>
    public readonly Queue<string> PendingAlarms = new Queue<string>();
    
    /// <summary>
    /// Guards both m_connectionDictionary and m_connectedAddresses, so the two collections are
    /// always changed together.
    /// </summary>
    private readonly object m_connectionLock = new object();

    /// <summary>
    /// IP addresses of connected controllers, used by IsConnected; entries are added and removed
    /// together with the dictionary entries.
    /// </summary>
    private readonly HashSet<string> m_connectedAddresses = new HashSet<string>();

    /// <summary>
    /// Keyed by short MAC in upper case (see BuildKey); each controller has at most one entry.
    /// </summary>
    private readonly Dictionary<string, VertXConnection> m_connectionDictionary = new Dictionary<string, VertXConnection>();

    /// <summary>
    /// True if object is disposed
    /// </summary>
    private bool m_disposed;

    #endregion

    private VertXConnectionManager()
    {
      // The alarms of every unit wait in one ring file of the process until the drivers take them; it holds as many
      // alarms as its two-byte cursors can count.
      string folder = Path.Combine(Path.GetTempPath(), "VertX");
      Directory.CreateDirectory(folder);
      CircularFile.Initialize(Path.Combine(folder, "Alarms.dat"), ushort.MaxValue);
    }

    #region Properties

    /// <summary>
    /// List of all connections
    /// </summary>
    public IEnumerable<VertXConnection> Connections
    {
      get
      {
        // After disposal this yields a single null and then still lists whatever connections
        // remain, so enumerators must expect a null item.
        if (m_disposed)
        {
          yield return null;
        }
        // The lock is held for the whole enumeration, across yields, so a caller that stops
        // partway without disposing the enumerator keeps it locked.
        lock (m_connectionLock)
        {
          foreach (VertXConnection connection in m_connectionDictionary.Values)
          {
            yield return connection;
          }
        }
      }
    }

    /// <summary>
    /// TCP port number
    /// </summary>
    public int ListeningPort { get; set; }

    /// <summary>
    /// Timeout value
    /// </summary>
    public int WaitTimeout { get; set; }

    /// <summary>
    /// A flag to simulate comm drops
    /// </summary>
    public bool SimulateFailure { get; set; }
    #endregion
    
    /// <summary>
    /// Callback when an alarm is received
    /// </summary>
    /// <param name="alarm">VertX rate limited alarm</param>
    internal void OnAlarmReceived(string alarm)
    {
      CircularFile.Write(alarm);
      ExtensionBase.AlarmQueueDepthCounter?.Increment();
    }

    /// <summary>
    /// Callback when a connection is established
    /// </summary>
    /// <param name="connection">VertX connection</param>
    private void OnConnectionEstablished(VertXConnection connection)
    {            
      TraceLowLevel(connection.ShortMac, "------------------------ OnConnectionEstablished(connection.Address: {0}, encrypted: {1})", connection.Address, connection.IsEncrypted);

      if (!m_disposed)
      {
        lock (m_connectionLock)
        {
          // A repeat connection for the same short MAC keeps the first entry, and the new
          // connection is not stored.
          if (!m_connectionDictionary.ContainsKey(connection.ShortMac))
          {
            m_connectionDictionary.Add(connection.ShortMac, connection);
          }
          if (!m_connectedAddresses.Contains(connection.Address))
          {
            m_connectedAddresses.Add(connection.Address);
          }
        }

        // A quick reconnect does not report a new connection; the caller only learns of one on a
        // fresh connect.
        if (!connection.QuickReconnectRequest)
        {
          // Inform VertX unit connection has been established
          var responseMessage = new ResponseMessage { Cookie = connection.ConnectionCookie, Message = "1045;0012;0;" };

          OnResponseReceived(responseMessage);
        }
      }
    }

    /// <summary>
    /// Callback when a connection is lost
    /// </summary>
    /// <param name="connection">VertX connection</param>
    private void OnConnectionLost(VertXConnection connection)
    {
      OnConnectionLost(connection, null, null);
    }

    /// <summary>
    /// Callback when a connection is lost
    /// </summary>
    /// <param name="connection">VertX connection</param>
    /// <param name="result">VertX async result</param>
    private void OnConnectionLost(VertXConnection connection, VertXAsyncResult result)
    {
      OnConnectionLost(connection, result, null);
    }

    /// <summary>
    /// Callback when a connection is lost
    /// </summary>
    /// <param name="connection">VertX connection</param>
    /// <param name="result">VertX async result</param>
    /// <param name="shortMac">VertX connection shortmac</param>
    private void OnConnectionLost(VertXConnection connection, VertXAsyncResult result, string shortMac)
    {
      // Nothing is cleaned up after disposal, because DropAll has already disposed every
      // connection.
      if (m_disposed) return;

      if (connection == null) return;

      try
      {
        TraceLowLevel(connection.ShortMac, "OnConnectionLost(connection.Address: {0})", connection.Address);

        // Asks the unit to shut down only if the last message was not already sent. SendTerminate
        // may itself call this method again on timeout, so its errors are logged here and the
        // cleanup still runs.
        if (!connection.LastMessageSent)
        {
          try
          {
            connection.Log("Asking for shutdown");
            if (IsStored(connection))
            {
              SendTerminate(connection.ShortMac.ToCharArray());
            }
          }
          catch (Exception ex)
          {
            connection.Log("Shutdown error: " + ex);
          }
        }

        // Removal happens before DestroyConnection and FireUnitLost, so UnitLost handlers no
        // longer see this connection.
        lock (m_connectionLock)
        {
          if (IsStored(connection))
            m_connectionDictionary.Remove(connection.ShortMac);

          if (connection.Address != null && !m_connectionDictionary.Values.Any(c => c.Address == connection.Address))
            m_connectedAddresses.Remove(connection.Address);
        }

        DestroyConnection(connection);
        FireUnitLost(connection.FullMac);
      }
      catch (Exception ex)
      {
        if (!m_disposed)
        {
          TraceLowLevel(connection.ShortMac, "OnConnectionLost(connection.Address: {0}): {1}", connection.Address, ex);
        }
      }
    }

    /// <summary>
    /// Callback when a connection has been refused
    /// </summary>
    /// <param name="connection">VertX connection</param>
    private void OnConnectionRefused(VertXConnection connection)
    {
      TraceLowLevel(connection.ShortMac, "OnConnectionRefused(conenction.Address: {0})", connection.Address);

      DestroyConnection(connection);
      
      // A fresh connect gets a refusal reply matched by its cookie; a refused quick reconnect is
      // reported as a lost unit instead.
      if (!connection.QuickReconnectRequest)
      {
        var response = new ResponseMessage { Cookie = connection.ConnectionCookie, Message = "1045;0013;-1;" };

        OnResponseReceived(response);
      }
      else
      {
        FireUnitLost(connection.FullMac);
      }
    }

    /// <summary>
    /// Invokes the associated event
    /// </summary>
    internal void OnResponseReceived(ResponseMessage message)
    {
      if (ResponseReceived != null)
      {
        ResponseReceived(message);
      }
    }

    /// <summary>
    /// Begin connecting to new device
    /// </summary>
    /// <param name="cookie">A cookie used to identify the answer for that message</param>
    /// <param name="address">IP address</param>
    /// <param name="port">TCP port</param>
    public int BeginConnect(int cookie, string address, int port, string sharedSeed)
    {
      TraceLowLevel(null, "BeginConnect(cookie: {0}, address: {1}, port: {2})", cookie, address, port);

      var connection = new VertXConnection(this, cookie, address, port, sharedSeed);
      
      connection.Connected += OnConnectionEstablished;
      connection.Disconnected += OnConnectionLost;
      connection.ConnectionRefused += OnConnectionRefused;

      return connection.BeginConnect();
    }

    /// <summary>
    /// Performs BeginSend using the VertXConfiguration.Config.ResponseTimeout period.
    /// </summary>
    public int BeginSend(int ident, char[] addr, string s, int expectedResponse)
    {
      return BeginSend(ident, addr, s, expectedResponse, VertXConfiguration.Config.ResponseTimeout, false);
    }

    /// <summary>
    /// Starts a message send without waiting for a response
    /// </summary>
    /// <param name="ident">Message identifier</param>
    /// <param name="addr">Mac address</param>
    /// <param name="s">Message content</param>
    public int BeginSend(int ident, char[] addr, string s, int expectedResponse, TimeSpan timeout, bool disconnectOnTimeout = false)
    {
      string key = BuildKey(addr);
      int result;

      lock (m_connectionLock)
      {
        var message = new VertXAsyncResult(ident, s, expectedResponse, timeout, disconnectOnTimeout);

        // The message is created before the check, but it is only queued when a connection exists
        // and the manager is not disposed; otherwise the result is -1.
        if (m_connectionDictionary.ContainsKey(key) && !m_disposed)
        {
          TraceLowLevel(null, "BeginSend(ident: {0}, addr: {1} Message: \"{2}\", expectedResponse: {3}, timeout: {4}, disconnect on timeout: {5}, queue contains {6} items)", ident, key, s, expectedResponse, timeout, disconnectOnTimeout, m_connectionDictionary[key].NumberOfQueuedItems);
          m_connectionDictionary[key].Queue(message);

          return 0;
        }

        TraceLowLevel(null, "BeginSend(ident: {0}, addr: {1}: no connection established to Vertx, send failed)", ident, key);

        result = -1;
      }
      return result;
    }

    /// <summary>
    /// Drop connection
    /// </summary>
    /// <param name="addr">Device address</param>
    public void Drop(char[] addr)
    {
      string key = BuildKey(addr);
      TraceLowLevel(key, "Drop");

      lock (m_connectionLock)
      {
        if (m_connectionDictionary.TryGetValue(key, out var connection))
        {
          m_connectionDictionary.Remove(key);
          m_connectedAddresses.Remove(connection.Address);
          connection.Dispose();
        }
      }
    }
    
    /// <summary>
    /// Drop all connections
    /// </summary>
    public void DropAll()
    {
      TraceLowLevel(null, "DropAll");

      lock (m_connectionLock)
      {
        foreach (VertXConnection connection in m_connectionDictionary.Values)
        {
          connection.Dispose();
        }
        m_connectionDictionary.Clear();
        m_connectedAddresses.Clear();
      }
    }

    /// <summary>
    /// Used to check if a connection has been established so far
    /// </summary>
    /// <returns>True if connection to a Vertx is established</returns>
    public bool IsConnected(System.Net.IPAddress address)
    {
      lock (m_connectionLock)
      {
        return m_connectedAddresses.Contains(address.ToString());
      }
    }

    /// <summary>
    /// Synchronous send
    /// </summary>
    /// <param name="s">Message content</param>
    /// <returns>Asynchronous result</returns>
    public VertXAsyncResult Send(char[] address, string s, int expectedResponse)
    {
      string key = BuildKey(address);

      TraceLowLevel(null, "Send(address: {0}, message: {1}, expectedResponse: {2}", key, s, expectedResponse);

      var message = new VertXAsyncResult(-1, s, expectedResponse, VertXConfiguration.Config.ResponseTimeout, false);
      try
      {
        if (!m_disposed)
        {
          // Preset to a pending value; the connection overwrites it when a reply arrives.
          message.Result = -10001;

          lock (m_connectionLock)
          {
            if (m_connectionDictionary.ContainsKey(key))
            {
              m_connectionDictionary[key].Queue(message);
            }
            else
            {
              TraceLowLevel(null, "Send(address: {0}, message: {1}: Could not send, connection to VertX is not established", key, s);

              message.Result = -1;
              return message;
            }
          }

          // Waits only when a reply is expected. On timeout the connection is dropped as lost; if
          // it is already gone, the result is set to -10003 instead.
          if (message.ResponseExpected && !message.AsyncWaitHandle.WaitOne(VertXConfiguration.Config.ResponseTimeout))
          {
            VertXConnection connection;
            lock (m_connectionLock)
            {
              // The connection is looked up again because it may have been removed while waiting.
              connection = m_connectionDictionary.ContainsKey(key) ? m_connectionDictionary[key] : null;
            }

            if (connection != null)
            {
              OnConnectionLost(connection);
            }
            else
            {
              message.Result = -10003;
            }
          }
        }
      }
      finally
      {
        // The message is disposed but still returned, so callers should read only its Result.
        message.Dispose();
      }

      return message;
    }

    /// <summary>
    /// Send terminate message to front panel
    /// </summary>
    public void SendTerminate(char[] shortMac)
    {
      var message = new VertXAsyncResult(-1, "9990;0010;", -9990, VertXConfiguration.Config.ResponseTimeout, false);

      try
      {
        if (!m_disposed)
        {
          string key = BuildKey(shortMac);
          VertXConnection connection;
          lock (m_connectionLock)
          {
            // Terminating an unknown short MAC does nothing.
            if (!m_connectionDictionary.ContainsKey(key))
            {
              return;
            }
            connection = m_connectionDictionary[key];
          }

          message.Result = -10001;

          connection.Queue(message);

          if (message.ResponseExpected && !message.AsyncWaitHandle.WaitOne(VertXConfiguration.Config.ResponseTimeout))
          {
            // A timed-out terminate drops the connection; this can re-enter OnConnectionLost.
            OnConnectionLost(connection);
          }
        }
      }
      finally
      {
        message.Dispose();
      }
    }
    
    /// <summary>
    /// Set how often pnull message should be send to front panel
    /// </summary>
    public void SetConnectionHereIAm(string shortMac, TimeSpan hereIAmPulse)
    {
      TraceLowLevel(shortMac, "SetConnectionHereIAm (hereIAmPulse: {0})", hereIAmPulse);

      VertXConnection connection = null;
      lock (m_connectionLock)
      {
        if (m_connectionDictionary.ContainsKey(shortMac))
        {
          connection = m_connectionDictionary[shortMac];
        }
      }
      if (connection != null)
        connection.HereIAm = hereIAmPulse;
    }

    /// <summary>
    /// Trace messages
    /// </summary>
    /// <param name="message">Format</param>
    /// <param name="arguments">Arguments</param>
    private void TraceLowLevel(string mac, string message, params object[] arguments)
    {
      ExtensionManager.Instance.Trace(mac, string.Format(message, arguments));
    }

    /// <summary>
    /// Destroy connection
    /// </summary>
    private void DestroyConnection(VertXConnection connection)
    {
      TraceLowLevel(null, "DestroyConnection");

      // Handlers are detached before Dispose so that disposing cannot raise events back into this
      // manager.
      connection.Connected -= OnConnectionEstablished;
      connection.Disconnected -= OnConnectionLost;
      connection.ConnectionRefused -= OnConnectionRefused;
      connection.Dispose();
    }

    /// <summary>
    /// True if the given connection is the one stored for its short MAC
    /// </summary>
    private bool IsStored(VertXConnection connection)
    {
      lock (m_connectionLock)
      {
        return connection.ShortMac != null && m_connectionDictionary.TryGetValue(connection.ShortMac, out var stored) && stored == connection;
      }
    }

    /// <summary>
    /// Send the UnitLost event
    /// </summary>
    private void FireUnitLost(string fullMac)
    {
      // A connection with no full MAC never reports UnitLost.
      if (fullMac == null)
        return;

      // Copies the handler to a local first, so a handler removed concurrently cannot cause a null
      // call.
      EventHandler<Lantedor.EventArgs<string>> handler = UnitLost;
      handler?.Invoke(this, new Lantedor.EventArgs<string>(fullMac));      
    }

    /// <summary>
    /// Builds the dictionary key
    /// </summary>
    /// <param name="addr">Shortmac buffer</param>
    /// <returns>String representation of the shortmac</returns>
    private string BuildKey(char[] addr)
    {
      // The upper-case conversion makes keys case-insensitive. Note that SetConnectionHereIAm
      // looks up its argument as given, without this conversion.
      return new string(addr).ToUpper();
    }

    /// <summary>
    /// Dispose the object
    /// </summary>
    public void Dispose()
    {
      // The flag is set before DropAll, so lost-connection callbacks raised during disposal return
      // early.
      m_disposed = true;
      DropAll();
    }

    /// <summary>
    /// Occurs when vertx response is received
    /// </summary>
    public event ResponseFP ResponseReceived;

    /// <summary>
    /// Occurs when a unit was lost
    /// </summary>
    public event EventHandler<Lantedor.EventArgs<string>> UnitLost;
  }
}
