/*
 * Runs one TCP session with a controller unit. It connects, does a text handshake that may switch
 * the session to encrypted frames, then reads length-prefixed frames on socket callbacks while a
 * dedicated worker thread sends queued requests one at a time. On the reader thread, ProcessData
 * splits the bytes into messages, acknowledges unsolicited ones itself and forwards alarms to the
 * manager; any other reply is stored in m_lastResponse and signalled through m_responseWait to the
 * worker in ProcessQueue, which matches its code against the head item's expected code. A one-shot
 * timer rearmed by every received message reports a disconnection when the unit falls silent, and
 * a five-minute timer trims the timed-out requests kept to recognise late replies.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using System.Linq;
using System.Threading;
using System.Diagnostics;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Api;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel;
using System.IO;
using Lantedor.Sentinel.DeviceExtension.VertX;
using System.Timers;
using Lantedor.Diagnostics;
using Lantedor.Sentinel.Common.Config.Settings;
using Lantedor.Configuration;
using Lantedor.Synergis.Common.Interfaces.AccessManager;
using Lantedor.ServiceModel;
using Lantedor.ServiceModel.Publishing.Core;

namespace Lantedor.AccessControl.Extensions.HID.VertX.Interop
{
    public class VertXConnection : IDisposable
    {
        /// <summary>
        /// Requests that timed out without ending the session, each paired with the UTC send time
        /// copied from m_timers. ProcessQueue searches this list by expected response code so that
        /// a late reply to one of them is skipped rather than treated as a mismatch, and
        /// CleanupTimedoutQueries removes entries whose send time is more than ten minutes old.
        /// </summary>
        private readonly List<Tuple<VertXAsyncResult, DateTime>> m_timedoutQueries = new List<Tuple<VertXAsyncResult, DateTime>>();
        /// <summary>
        /// Pending requests in send order. The worker only peeks at the head while it is being sent
        /// and answered, and dequeues it once the answer, timeout or drop is settled. Every
        /// enqueue, peek and dequeue here is done under a lock on this queue.
        /// </summary>
        private readonly Queue<VertXAsyncResult> m_asyncResultQueue = new Queue<VertXAsyncResult>();
        /// <summary>
        /// Receive buffer shared by the handshake reads and the data reads. They never overlap
        /// because each callback starts the next read only when it is done with the buffer. A
        /// single read fills at most 8192 bytes, which ProcessData copies out before the buffer is
        /// reused.
        /// </summary>
        private readonly byte[] m_buffer = new byte[8192];
        private readonly TcpClient m_client = new System.Net.Sockets.TcpClient(System.Net.Sockets.AddressFamily.InterNetwork);
        private readonly VertXConnectionManager m_connectionManager;
        /// <summary>
        /// Signalled by Dispose. It is index 0 of the worker's WaitAny set, so an idle worker
        /// leaves its loop as soon as disposal starts.
        /// </summary>
        private readonly ManualResetEvent m_diposeEvent = new ManualResetEvent(false);
        /// <summary>
        /// Set by Queue after each enqueue to wake an idle worker. Because it is auto-reset, one
        /// wake can stand for several items queued meanwhile; the worker keeps looping while the
        /// queue is non-empty, so none is missed.
        /// </summary>
        private readonly AutoResetEvent m_jobEvent = new AutoResetEvent(false);
        /// <summary>
        /// Handoff from the reader thread to the worker: OnMessageReceived stores the reply in
        /// m_lastResponse and then sets this event, and the worker waits on it for up to the head
        /// item's Timeout before reading m_lastResponse.
        /// </summary>
        private readonly AutoResetEvent m_responseWait = new AutoResetEvent(false);
        private readonly Thread m_worker;
        /// <summary>
        /// Minus one millisecond, which System.Threading.Timer treats as infinite: as a due time it
        /// stops the timer and as a period it makes the timer fire only once. The HereIAm fields
        /// also use it to mean disabled.
        /// </summary>
        private static readonly TimeSpan s_disabledPeriod = TimeSpan.FromMilliseconds(-1);
        /// <summary>
        /// Local time of the most recent received message of any kind, set in ProcessHereIAm and
        /// shown only in the warning written when the watchdog fires.
        /// </summary>
        private DateTime m_hereIAmLastSeen = DateTime.MinValue;
        /// <summary>
        /// Silence allowed before the one-shot watchdog fires: twice the configured HereIAm period,
        /// or s_disabledPeriod when the period is zero. It starts disabled, so the watchdog stays
        /// off until a period is set.
        /// </summary>
        private TimeSpan m_hereIAmTimeout = s_disabledPeriod;
        private TimeSpan m_hereIAmPeriod = s_disabledPeriod;
        /// <summary>
        /// Last reply handed from the reader thread to the worker. The worker reads it only after
        /// m_responseWait is signalled, and the 9920-for-1062 case overwrites it with a substitute
        /// reply before completion.
        /// </summary>
        private string m_lastResponse;
        private System.Threading.Timer m_hereIAmTimer;
        private bool m_hereIAmReceivedOnce;
        /// <summary>
        /// Collects handshake text across reads until at least 27 characters have arrived; it is
        /// replaced by a fresh builder once a full reply is taken.
        /// </summary>
        private StringBuilder m_pendingResponse = new System.Text.StringBuilder();        
        /// <summary>
        /// Kept equal to m_bytesReceivedSoFar.Count, refreshed after every add or remove;
        /// GetMessageLength and the log lines read this value instead of the list.
        /// </summary>
        private int m_bytesReceivedSoFarCount;
        /// <summary>
        /// Bytes received but not yet consumed as whole frames. A frame split across reads stays
        /// here until the rest arrives, and several frames arriving in one read are taken off the
        /// front one after another.
        /// </summary>
        private readonly List<byte> m_bytesReceivedSoFar = new List<byte>();
        /// <summary>
        /// Scratch space for the four ASCII digits of a frame's length field.
        /// </summary>
        private readonly byte[] m_lengthBuffer = new byte[4];
        /// <summary>
        /// UTC time each request was written, keyed by cookie. The worker uses it to measure how
        /// long a reply took, including across repeated waits, and OnResponseTimedout copies it
        /// into the timed-out list.
        /// </summary>
        private readonly Dictionary<int, DateTime> m_timers = new Dictionary<int, DateTime>();
        /// <summary>
        /// Service proxy that derives the session key from the handshake reply and then encrypts
        /// outgoing and decrypts incoming frames.
        /// </summary>
        private readonly IVertXEncryption m_vertXEncryptionService;

        /// <summary>
        /// Target for each framed message that ProcessData produces. It points at OnMessageReceived
        /// except while VertXConnectionTester swaps in its own checker.
        /// </summary>
        private System.Action<string> OnMessageReceivedHandler;
        /// <summary>
        /// Fires CleanupTimedoutQueries every five minutes; Dispose stops and closes it and sets
        /// this field to null.
        /// </summary>
        private System.Timers.Timer m_timedoutQueriesCleanerTimer = new System.Timers.Timer();
        
        /// <summary>
        /// Set at the very start of disposal; Queue, the worker loop, OnMessageReceived and the
        /// cleanup sweep all check it before doing work.
        /// </summary>
        public bool Disposed { get; private set; }
        public string Address { get; private set; }
        public int ConnectionCookie { get; private set; }
        /// <summary>
        /// When set before connecting, OnSocketConnected skips the handshake and goes straight to
        /// OnConnected, so no MAC is read and no key is negotiated.
        /// </summary>
        public bool ConnectionTest { get; set; }
        public string FullMac { get; private set; }
        /// <summary>
        /// Set to false in the constructor and nowhere else here; BeginConnect only reads it to
        /// word its log line.
        /// </summary>
        public bool QuickReconnectRequest { get; private set; }
        /// <summary>
        /// Becomes true when the worker reaches an item flagged LastMessage, just before writing
        /// it; nothing in this class resets it.
        /// </summary>
        public bool LastMessageSent { get; private set; }
        public int Port { get; private set; }
        public string ShortMac { get; private set; }
        private byte[] EncryptionKey { get; set; }
        private string SharedSeed { get; set; }

        /// <summary>
        /// Configured interval between keep-alive messages, read back as zero while disabled.
        /// Setting it also sets the watchdog timeout to twice the value and, once any message has
        /// been received, rearms the timer at once so the new timeout applies without waiting for
        /// the next message.
        /// </summary>
        public TimeSpan HereIAm
        {
            get
            {
                if (m_hereIAmPeriod == s_disabledPeriod)
                {
                    return TimeSpan.Zero;
                }

                return m_hereIAmPeriod;
            }
            set
            {
                // Example: 30 s gives a 60 s timeout, so one missed keep-alive is tolerated; zero
                // disables the watchdog entirely.
                m_hereIAmTimeout = (value == TimeSpan.Zero) ? s_disabledPeriod : TimeSpan.FromTicks(value.Ticks * 2);
                m_hereIAmPeriod = value;

                Log((m_hereIAmTimeout == s_disabledPeriod) ?
                        string.Format("HereIAm: timeout timer is disabled") :
                        string.Format("HereIAm: timeout timer will be programmed to kick in {0}", m_hereIAmTimeout));

                // Before the first message the timer is left alone; ProcessHereIAm arms it when
                // traffic starts, so the time spent connecting and doing the handshake never
                // counts as silence.
                if (m_hereIAmReceivedOnce)
                {
                    try
                    {
                        System.Threading.Timer timer = m_hereIAmTimer;
                        if (timer != null)
                        {
                            // A due time of m_hereIAmTimeout with an infinite period fires once; a
                            // disabled timeout stops the timer instead. The local copy guards
                            // against Dispose nulling the field between the check and the call.
                            if (!timer.Change(m_hereIAmTimeout, s_disabledPeriod))
                            {
                                Log(string.Format("HereIAm: changing timeout timer to kick in {0} failed.", m_hereIAmTimeout));
                            }
                            else
                            {
                                Log(string.Format("HereIAm: already received once. Setting timeout timer to kick in {0}", m_hereIAmTimeout));
                            }
                        }
                    }
                    catch (Exception x)
                    {
                        Log(x.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// True once the handshake has obtained a session key.
        /// </summary>
        public object IsEncrypted { get { return EncryptionKey != null; } }


        public event ConnectionEventHandler Connected;
        public event ConnectionEventHandler ConnectionRefused;
        /// <summary>
        /// Raised from OnDisconnected, which read failures, watchdog expiry, worker exceptions,
        /// reply timeouts and unexpected replies each call, so subscribers can see more than one
        /// event for the same session.
        /// </summary>
        public event DisconnectionEventHandler Disconnected;

        public delegate void AlarmReceivedEventHandler(string alarm);
        public delegate void ConnectionEventHandler(VertXConnection connection);
        /// <summary>
        /// The VertXAsyncResult argument is set only when a request flagged DisconnectOnTimeout got
        /// no reply; ShortMac is null if the handshake never reached the MAC.
        /// </summary>
        public delegate void DisconnectionEventHandler(VertXConnection connection, VertXAsyncResult asyncResult, string ShortMac);
        public delegate void ResponseReceivedEventHandler(ResponseMessage response);

        /// <summary>
        /// Prepares the connection but does not open it; BeginConnect starts it. The worker thread
        /// is created here but started only by OnConnected, and the HereIAm timer is created
        /// unarmed. The encryption service proxy is resolved through the service domain named in
        /// the AccessManager configuration section.
        /// </summary>
        public VertXConnection(VertXConnectionManager manager, int cookie, string address, int port, string sharedSeed)
        {
            // Bound through a delegate field so VertXConnectionTester can redirect delivered
            // messages to its checker.
            OnMessageReceivedHandler = OnMessageReceived;

            m_connectionManager = manager;
            SharedSeed = sharedSeed;
            // Disables Nagle batching so short commands and acknowledgements are sent immediately
            // instead of being held back to coalesce.
            m_client.NoDelay = true;
            ConnectionCookie = cookie;
            Address = address;
            Port = port;
            QuickReconnectRequest = false;
            m_worker = new Thread(ProcessQueue) { Name = "VertXConnection_" + address };

            // Created with no due time, so it does not fire until a Change call arms it.
            m_hereIAmTimer = new System.Threading.Timer(OnHereIAmTimeout);

            AccessControlVertXSettings accessControlVertXSettings = GlobalConfigurationManager.GetConfigurationSection<AccessControlVertXSettings>("AccessManager");
            // Example: an EncryptionDomain of X yields the domain path /X/.
            string domain = $"/{accessControlVertXSettings.EncryptionDomain}/";
            ServiceDomainProxy encryptionDomain = GlobalServiceHost.ServicePortal.CreateServiceDomainProxy(domain);
            m_vertXEncryptionService = encryptionDomain.CreateServiceProxy<IVertXEncryption>("VertXEncryptionService");

            // 300000 ms is five minutes between sweeps; CleanupTimedoutQueries disables and
            // re-enables the timer around each sweep.
            m_timedoutQueriesCleanerTimer.Interval = 300000;
            m_timedoutQueriesCleanerTimer.Elapsed += CleanupTimedoutQueries;
            m_timedoutQueriesCleanerTimer.Enabled = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Tears down in an order the other threads depend on: Disposed is set first so Queue
        /// refuses new items and loops stop, the dispose event wakes an idle worker, the client is
        /// closed, queued requests are failed, and m_responseWait is set before being closed so a
        /// worker blocked on a reply wakes. Each step swallows its own errors so one failure does
        /// not skip the rest. A second call returns at once.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposing || Disposed)
                return;

            Disposed = true;

            try
            {
                // The field is nulled before disposing, so code that copies it first sees null
                // instead of a disposed timer.
                var hereIAmTimer = m_hereIAmTimer;
                m_hereIAmTimer = null;
                if (hereIAmTimer != null)
                {
                    hereIAmTimer.Dispose();
                }
            }
            catch (Exception)
            {
            }
            
            try
            {
                m_diposeEvent.Set();
            }
            catch (Exception)
            {
            }

            try
            {
                // Closing the client makes the pending read callback and the worker's stream calls
                // throw, which routes both into their disconnection handlers.
                m_client.Close();
            }
            catch (Exception)
            {
            }

            // Remaining requests are failed: those with a cookie go to the manager with a null
            // message, which OnResponseReceived marks DropResponse, while cookie -1 requests are
            // only disposed. The catch covers the queue being emptied by the worker between the
            // Count check and the locked dequeue.
            while (m_asyncResultQueue.Count > 0)
            {
                VertXAsyncResult result = null;
                try
                {
                    lock (m_asyncResultQueue) result = m_asyncResultQueue.Dequeue();
                }
                catch (System.InvalidOperationException) { }
                
                if (result != null)
                {
                    if (result.Cookie != -1)
                    {
                        OnResponseReceived(result.Cookie, null);
                    }
                    result.Dispose();
                }
            }
            // After this the timer field is null; CleanupTimedoutQueries works from its sender
            // argument and returns early once Disposed is set.
            m_timedoutQueriesCleanerTimer.Stop();
            m_timedoutQueriesCleanerTimer.Close();
            m_timedoutQueriesCleanerTimer = null;
            m_timedoutQueries.Clear();

            try
            {
                // Wakes a worker blocked in WaitOne on a reply before the handle is closed below.
                m_responseWait.Set();
            }
            catch (Exception)
            {
            }
            try
            {
                m_responseWait.Close();
            }
            catch (Exception)
            {
            }
            try
            {
                m_jobEvent.Close();
            }
            catch (Exception)
            {
            }
            try
            {
                m_diposeEvent.Close();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Strips a leading 1060; so the manager receives the fields without the code. Example:
        /// 1060;000515;... becomes 000515;.... Bundle items and converted ReportPin messages carry
        /// the same prefix and are stripped the same way.
        /// </summary>
        private void OnAlarmReceived(string alarm)
        {
            if (alarm.StartsWith("1060;"))
            {
                alarm = alarm.Substring(5);
            }
            m_connectionManager.OnAlarmReceived(alarm);
        }

        /// <summary>
        /// Runs after the handshake, or straight after the socket connects in test mode. Connected
        /// subscribers run first, then the data read loop and the worker thread start; if the
        /// stream is unusable the connection is reported as disconnected instead.
        /// </summary>
        private void OnConnected()
        {
            Log(">> Unit connected");
            if (Connected != null)
                Connected(this);

            try
            {
                // The first data read reuses m_buffer now that the handshake reads are finished.
                m_client.GetStream().BeginRead(m_buffer, 0, m_buffer.Length, OnDataReceived, m_client);
                // The worker starts sending only now, so anything queued before the session came
                // up is sent from here in order.
                m_worker.Start();
            }
            catch (InvalidOperationException x)
            {
                OnDisconnected(x);
            }
            catch (IOException x)
            {
                OnDisconnected(x);
            }
        }

        /// <summary>
        /// Completion of the handshake acknowledgement write; once it ends without error the
        /// session is live and OnConnected starts the normal traffic.
        /// </summary>
        private void OnConnectionAccepted(IAsyncResult ar)
        {
            Log(">> Connection accepted");
            try
            {
                var tcpClient = ar.AsyncState as TcpClient;
                if (tcpClient == null)
                {
                    throw new NullReferenceException("Cannot obtain TcpClient from AsyncState");
                }
                var stream = tcpClient.GetStream();

                stream.EndWrite(ar);
                OnConnected();
            }
            catch (Exception x)
            {
                OnDisconnected(x);
            }
        }

        /// <summary>
        /// Reads the unit's handshake reply, re-reading until at least 27 characters have been
        /// collected. A reply starting 1042 continues in plain text and one starting 1043 first
        /// obtains a session key; anything else refuses the connection. The third
        /// semicolon-separated field is taken as the MAC.
        /// </summary>
        private void OnConnectionAcknowledged(IAsyncResult ar)
        {
            try
            {
                var tcpClient = ar.AsyncState as TcpClient;
                if (tcpClient == null)
                {
                    OnConnectionRefused(new Exception("Unexpected null reference in TcpClient state"));
                    return;
                }

                var stream = tcpClient.GetStream();

                // Zero bytes means the unit closed the stream during the handshake.
                int read = stream.EndRead(ar);
                if (read == 0)
                {
                    OnDisconnected(new Exception("VertX unit reported no more data to read on connection acknowledged."));
                    return;
                }

                // Handshake reads are decoded as ASCII, so this stage expects the reply in plain
                // text even when the session will be encrypted.
                m_pendingResponse.Append(Encoding.ASCII.GetString(m_buffer, 0, read));

                // we expect to get at least 27 bytes
                if (m_pendingResponse.Length >= 27)
                {
                    string response = m_pendingResponse.ToString();
                    m_pendingResponse = new System.Text.StringBuilder();
                    if (response.StartsWith("1042") || response.StartsWith("1043"))
                    {
                        Log(string.Format(">> Connection acknowledged [{0}]", response));
                        string[] parts = response.Split(';');
                        // Example: for a 17-character colon-separated MAC, parts[2] is upper-cased
                        // and Substring(9) keeps its last eight characters, the last three octets,
                        // which then label every log line and the Disconnected event.
                        FullMac = parts[2].ToUpper();
                        ShortMac = FullMac.Substring(9);

                        byte[] data = Encoding.ASCII.GetBytes("0070;0010;");
                        // The key comes from the whole reply and the shared seed, and is stored
                        // before EncryptMessage runs so the acknowledgement is the first encrypted
                        // frame; from here on every send and receive uses it.
                        if (response.StartsWith("1043"))
                        {
                            EncryptionKey = m_vertXEncryptionService.GetKey(response, SharedSeed);
                            data = EncryptMessage("0070;0010;");
                        }

                        // Send data to acknowledge the connection.
                        stream.BeginWrite(data, 0, data.Length, OnConnectionAccepted, tcpClient);
                    }
                    else
                    {
                        Log(">> Invalid MAC address: " + response);
                        OnConnectionRefused(new Exception("Connection refused by the unit: " + response));
                    }
                }
                else
                {
                    // Fewer than 27 characters so far: read again into the same buffer and append
                    // to what has been collected.
                    stream.BeginRead(m_buffer, 0, m_buffer.Length, OnConnectionAcknowledged, tcpClient);
                }
            }
            catch (Exception x)
            {
                OnConnectionRefused(x);
            }
        }

        /// <summary>
        /// Encrypts with the session key once one exists and otherwise returns the ASCII bytes, so
        /// callers need not know the session state. An encryption failure is logged and rethrown,
        /// leaving the caller's own error handling to end the operation.
        /// </summary>
        private byte[] EncryptMessage(string message)
        {
            try
            {
                if (EncryptionKey != null)
                {
                    return m_vertXEncryptionService.Encrypt(message, EncryptionKey);
                }
            }
            catch(Exception ex)
            {
                Log("Failed to encrypt message for VertX unit");
                Log(ex.ToString());
                throw;
            }

            return Encoding.ASCII.GetBytes(message);
        }

        /// <summary>
        /// Reports a failed connection attempt through ConnectionRefused. Unlike OnDisconnected it
        /// leaves the HereIAm timer alone, which only messages received after the handshake arm.
        /// </summary>
        private void OnConnectionRefused(Exception x)
        {
            Log("[" + (string.IsNullOrEmpty(Address) ? "INVALID IP ADDRESS" : Address) + "] >> Connection refused: " + x);

            if (ConnectionRefused != null)
                ConnectionRefused(this);
        }

        /// <summary>
        /// The connection request write has completed; the reply is read into m_buffer and handled
        /// by OnConnectionAcknowledged.
        /// </summary>
        private void OnConnectionRequestSent(IAsyncResult ar)
        {
            Log(">> Connection request sent");
            try
            {
                var tcpClient = ar.AsyncState as TcpClient;
                if (tcpClient == null)
                {
                    throw new NullReferenceException("Cannot obtain TcpClient from AsyncState");
                }
                var stream = tcpClient.GetStream();

                stream.EndWrite(ar);
                stream.BeginRead(m_buffer, 0, m_buffer.Length, OnConnectionAcknowledged, tcpClient);
            }
            catch (InvalidOperationException x)
            {
                OnConnectionRefused(x);
            }
            catch (IOException x)
            {
                OnConnectionRefused(x);
            }
        }

        /// <summary>
        /// Read callback of the live session: each completed read is fed to ProcessData and the
        /// next read is started only afterwards, so message handling, including acknowledgements
        /// and the 1002 delay, runs here and holds up further reading. Zero bytes or any exception
        /// ends the loop with a disconnection.
        /// </summary>
        private void OnDataReceived(IAsyncResult ar)
        {
            try
            {
                var tcpClient = ar.AsyncState as TcpClient;
                if (tcpClient == null)
                {
                    throw new NullReferenceException("Cannot obtain TcpClient from AsyncState");
                }

                // A socket already marked disconnected is reported without finishing the read.
                if (tcpClient.Connected == false)
                {
                    OnDisconnected(new Exception("Client got disconnected"));
                    return;
                }

                var stream = tcpClient.GetStream();

                int read = stream.EndRead(ar);
                if (read > 0)
                {
                    Log(string.Format(">> {1}{2} bytes received [Thrd {0}]", System.Threading.Thread.CurrentThread.ManagedThreadId, read, EncryptionKey != null ? " encrypted" : string.Empty));
                    // ProcessData runs before the next BeginRead is issued, so the pending byte
                    // list is never worked on by two reads at once.
                    ProcessData(m_buffer, read);
                    stream.BeginRead(m_buffer, 0, m_buffer.Length, OnDataReceived, tcpClient);
                }
                else
                {
                    OnDisconnected(new Exception("VertX Unit reported no more data to read"));
                }
            }
            catch (Exception e)
            {
                OnDisconnected(e);
            }
        }

        private void OnDisconnected(Exception x)
        {
            OnDisconnected(x, null);
        }

        /// <summary>
        /// Logs the cause with the socket error code when one is available, either directly or
        /// wrapped in an IOException, raises Disconnected, and stops the HereIAm timer so continued
        /// silence after the drop does not report the session lost again.
        /// </summary>
        private void OnDisconnected(Exception x, VertXAsyncResult result)
        {
            string str = "[" + (string.IsNullOrEmpty(Address) ? "INVALID IP ADDRESS" : Address) + "] - " + x.ToString();
            if (x is SocketException)
            {
                str += " \r\nError code: " + ((SocketException)x).ErrorCode;
            }
            else if (x is IOException)
            {
                var innerException = x.InnerException as SocketException;
                if (innerException != null)
                {
                    str += " \r\nError code: " + innerException.ErrorCode;
                }
            }

            Log(">> Disconnected: " + str);
            if (Disconnected != null)
                Disconnected(this, result, ShortMac);

            try
            {
                var timer = m_hereIAmTimer;

                if (timer != null && !timer.Change(s_disabledPeriod, s_disabledPeriod))
                {
                    Log(string.Format("OnDisconnected: disabling HereIAm timeout timer failed."));
                }
            }
            catch (Exception e)
            {
                Log(e.ToString());
            }
        }

        /// <summary>
        /// Dispatches one framed message by its first four characters, and does nothing once
        /// disposed. Codes 1060, 1061, 1065, 1073, 1069, 1080 and 1101 are unsolicited: they are
        /// acknowledged from this thread and never reach the worker. 9910 is only logged, so a
        /// waiting request keeps waiting until its timeout. 9920 and every other code are handed to
        /// the worker as the reply to the request at the head of the queue.
        /// </summary>
        private void OnMessageReceived(string response)
        {
            if (Disposed)
                return;

            // Every message, not only 1080, rearms the watchdog, so it measures silence on the
            // link as a whole.
            ProcessHereIAm();

            if (response.StartsWith("1060"))
            {
                OnAlarmReceived(response);
                AcknowledgeMessage("0067;0010;");
            }
            else if (response.StartsWith("1061"))
            {
                Log(string.Format(">> Response received (event). ACK'ing but not processing it. "));
                AcknowledgeMessage("0067;0010;");
            }
            else if (response.StartsWith("1065"))
            {
                Log(">> Response received (bundle)");
                // Each bundled item is forwarded separately, then the whole bundle is acknowledged
                // once.
                foreach (string localResp in SplitBundle(response))
                {
                    OnAlarmReceived(localResp);
                }
                AcknowledgeMessage("0067;0010;");
            }
            else if (response.StartsWith("1073"))
            {
                Log(">> Lookup received and acknowledged.");
                // This acknowledgement carries an extra 0 field, unlike the other acknowledgements
                // here.
                AcknowledgeMessage("0073;0012;0;");
            }
            else if (response.StartsWith("1069"))
            {
                Log(">> Heartbeat received and acknowledged.");
                AcknowledgeMessage("0069;0010;");
            }
            else if (response.StartsWith("1080"))
            {
                Log(">> HereIAm received and acknowledged.");
                AcknowledgeMessage("0080;0010;");
            }
            else if (response.StartsWith("9910"))
            {
                Log(">> 'Unknown command' message received: " + response);
            }
            else if (response.StartsWith("9920"))
            {
                Log(">> 'Unable to process command' message: " + response);
                m_lastResponse = response;
                // The worker treats 9920 as a mismatch that ends the session, unless the head item
                // expects 1062 or a timed-out request expected 9920.
                m_responseWait.Set();
            }
            else if (response.StartsWith("1101"))
            {
                Log(">> 'ReportPin' received and acknowledged " + response);
                AcknowledgeMessage("0101;0010;");

                var responseInfo = response.Split(';');

                // Messages with fewer than twelve fields are logged and dropped after being
                // acknowledged, since indices 2 and 4 to 11 are read below.
                if (responseInfo.Length < 12)
                {
                    Log(">> 'Unknown ReportPin' message received: " + response);
                }
                else
                {
                    var pinAsHex = responseInfo[2];
                    // Example: a PIN field of 1234 becomes 1234F padded with zeros to 32
                    // characters, and numBits is (4 + 1) * 4 = 20, counting the added F digit.
                    var pinAsBits = string.Format("{0}F", pinAsHex).PadRight(32, '0');
                    var numBits = ((pinAsHex.Length + 1) * 4);

                    string hour = responseInfo[6];
                    string minute = responseInfo[7];
                    string second = responseInfo[8];
                    string month = responseInfo[9];
                    string day = responseInfo[10];
                    string year = responseInfo[11];

                    string card = responseInfo[4];
                    string antenna = responseInfo[5];

                    // Rebuilt as a 1060 line with fixed leading fields, then the time as
                    // hour:minute:second UTC month/day/year, the full MAC, card, antenna, padded
                    // PIN and bit count, and passed through the alarm path like any other 1060
                    // message.
                    var transformedMessage = string.Format("1060;999999;2;20;1;22;220;{0}:{1}:{2} UTC {3}/{4}/{5};{6};{7};{8};{9};{10}", hour, minute, second, month, day, year, FullMac, card, antenna, pinAsBits, numBits);
                    Log(">> 'ReportPin' message transformed to: " + transformedMessage);
                    OnAlarmReceived(transformedMessage);
                }
            }
            else
            {
                if (response.StartsWith("1002"))
                {
                    // Sleeps 50 ms on the reader thread before handing a 1002 reply over, which
                    // also delays reading any further data on this connection.
                    Thread.Sleep(50);
                }

                Log(string.Format(">> Response received [Thrd {0}]: \"{1}\"", System.Threading.Thread.CurrentThread.ManagedThreadId, response));
                // Overwrites any earlier reply the worker has not yet consumed; the worker reads
                // the field only after the event below.
                m_lastResponse = response;
                m_responseWait.Set();
            }
        }

        /// <summary>
        /// Reports a finished request to the manager by cookie. A null response marks it
        /// DropResponse, which is how Dispose fails requests still queued.
        /// </summary>
        private void OnResponseReceived(int cookie, string response)
        {
            Log(string.Format(">> Response received [Thrd {0}]. ident: {1}, Msg: \"{2}\"", System.Threading.Thread.CurrentThread.ManagedThreadId, cookie, response ?? "NULL"));
            
            var responseMessage = new ResponseMessage();
            responseMessage.Cookie = cookie;
            if (response == null)
            {
                responseMessage.Message = null;
                responseMessage.DropResponse = true;
            }
            else
            {
                responseMessage.Message = response;
            }

            m_connectionManager.OnResponseReceived(responseMessage);
        }

        /// <summary>
        /// Reports a request that got no reply as Timedout and keeps it, with its send time, so a
        /// late reply can later be recognised. It relies on m_timers holding the cookie, which the
        /// worker recorded when it wrote the item.
        /// </summary>
        private void OnResponseTimedout(VertXAsyncResult result)
        {
            Log(string.Format(">> Response timedout: {0}", result.Cookie));
            var respMsg = new ResponseMessage();
            respMsg.Cookie = result.Cookie;
            respMsg.Message = null;
            respMsg.Timedout = true;
            m_connectionManager.OnResponseReceived(respMsg);

            m_timedoutQueries.Add(new Tuple<VertXAsyncResult, DateTime>(result, m_timers[result.Cookie]));
        }

        /// <summary>
        /// Socket connect completion. In test mode the handshake is skipped; otherwise 15-second
        /// socket timeouts are set and the connection request is sent through EncryptMessage, which
        /// yields plain ASCII while no key is set.
        /// </summary>
        private void OnSocketConnected(IAsyncResult ar)
        {
            Log(">> Socket connected");
            try
            {
                var tcpClient = ar.AsyncState as TcpClient;
                if (tcpClient == null)
                {
                    throw new NullReferenceException("Cannot retrieve socket from AsyncState");
                }

                tcpClient.EndConnect(ar);
                if (!tcpClient.Connected)
                    OnConnectionRefused(new Exception("Socket connected, but no connection."));
                else
                {
                    if (ConnectionTest)
                    {
                        OnConnected();
                    }
                    else
                    {
                        // These timeouts govern synchronous calls such as the worker's Write and
                        // AcknowledgeMessage, not the Begin/End reads used for receiving.
                        tcpClient.SendTimeout = 15000;
                        tcpClient.ReceiveTimeout = 15000;
                        var stream = tcpClient.GetStream();

                        byte[] data = EncryptMessage("0045;0010;");
                        stream.BeginWrite(data, 0, data.Length, OnConnectionRequestSent, tcpClient);
                    }
                }
            }
            catch (Exception x)
            {
                OnConnectionRefused(x);
            }
        }

        /// <summary>
        /// Called in the timer thread.
        /// </summary>
        /// <param name="state"></param>
        private void OnHereIAmTimeout(object state)
        {
            // Runs on a timer thread when no message arrived within m_hereIAmTimeout. It reports a
            // disconnection, then writes a warning with the timeout, the configured period and the
            // last-seen time; every exception is swallowed because nothing on a timer thread would
            // catch it.
            try
            {
                OnDisconnected(new Exception("Stopped receiving expected HereIAm from the VertX"));

                ExtensionManager.Instance.Trace(ShortMac, TraceLevel.Warning,
                    $"Stopped receiving HereIAm for VertX [Timeout length: {m_hereIAmTimeout}, Expected within: {m_hereIAmPeriod}, Last seen: {(m_hereIAmLastSeen == DateTime.MinValue ? "Never" : m_hereIAmLastSeen.ToString())}]");
            }
            catch
            {

            }
        }

        /// <summary>
        /// Starts the asynchronous connect and returns 0, or the socket error code if BeginConnect
        /// throws at once; later failures are reported through ConnectionRefused from the
        /// callbacks.
        /// </summary>
        public int BeginConnect()
        {
            Log(string.Format(">> Initiating {0} connection to {1}.", QuickReconnectRequest ? "internal" : string.Empty, Address));
            try
            {
                m_client.BeginConnect(Address, Port, OnSocketConnected, m_client);
            }
            catch (SocketException x)
            {
                return x.ErrorCode;
            }

            return 0;
        }

        /// <summary>
        /// Adds a request for the worker and is ignored once disposed. Items keep their order and
        /// are sent one at a time, each waiting for the previous one's reply when a reply is
        /// expected.
        /// </summary>
        public void Queue(VertXAsyncResult result)
        {
            if (!Disposed)
            {
                lock (m_asyncResultQueue) m_asyncResultQueue.Enqueue(result);
                m_jobEvent.Set();
            }
        }

        public int NumberOfQueuedItems
        {
            get
            {
                return m_asyncResultQueue.Count;
            }
        }

        #region Utility Functions

        /// <summary>
        /// Skips the 10-character header of code, length and two semicolons, as in 1065;4011;, and
        /// splits the rest on ^; the piece after the trailing ^ is empty and is dropped.
        /// </summary>
        private static IEnumerable<string> SplitBundle(string response)
        {
            return response.Substring(10).Split(new[] { '^' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Sends an acknowledgement synchronously from the reader thread, encrypted when the
        /// session has a key; a failed write reports a disconnection instead of throwing back into
        /// ProcessData.
        /// </summary>
        private void AcknowledgeMessage(string data)
        {
            try
            {
                byte[] buffer = EncryptMessage(data);
                m_client.GetStream().Write(buffer, 0, buffer.Length);
            }
            catch (InvalidOperationException x)
            {
                OnDisconnected(x);
            }
            catch (IOException x)
            {
                OnDisconnected(x);
            }
        }

        /// <summary>
        /// Traces at Info level under ShortMac, which is null until the handshake has read the MAC.
        /// </summary>
        internal void Log(string message)
        {
            ExtensionManager.Instance.Trace(ShortMac, System.Diagnostics.TraceLevel.Info, message);
        }

        /// <summary>
        /// Returns the length of the frame at the front of the pending bytes, or 0 when it cannot
        /// tell yet. Encrypted frames start with four ASCII digits giving the whole frame length;
        /// plain frames carry the length in characters 5 to 8 and it counts their header too.
        /// Example: 1019;0032;0;... holds 0032, a 32-byte frame.
        /// </summary>
        private int GetMessageLength()
        {
            var messageLength = 0;

            if (EncryptionKey != null)
            {
                if (m_bytesReceivedSoFarCount >= 4)
                {
                    m_bytesReceivedSoFar.CopyTo(0, m_lengthBuffer, 0, 4);
                    int.TryParse(System.Text.Encoding.ASCII.GetString(m_lengthBuffer), out messageLength);
                    // Below 5 the ciphertext length messageLength - 5 would be negative, so such
                    // values count as unknown. TryParse leaves 0 when the digits do not form a
                    // number.
                    if (messageLength < 5)
                    {
                        messageLength = 0;
                    }
                }
            }
            else
            {
                if (m_bytesReceivedSoFarCount >= 9)
                {
                    m_bytesReceivedSoFar.CopyTo(5, m_lengthBuffer, 0, 4);
                    int.TryParse(System.Text.Encoding.ASCII.GetString(m_lengthBuffer), out messageLength);
                    // A field such as -001 parses to -1 and is treated as unknown.
                    if (messageLength < 0)
                    {
                        messageLength = 0;
                    }
                }
            }

            return messageLength;
        }

        /// <summary>
        /// Appends one read to the pending bytes and delivers every complete frame at the front. A
        /// frame longer than what has arrived stops the loop with its bytes kept, so the next read
        /// continues it. Example: with 20 of 32 bytes buffered nothing is delivered; after 15 more,
        /// 32 are consumed and delivered and 3 remain as the start of the next frame.
        /// </summary>
        private void ProcessData(byte[] buffer, int read)
        {
            byte[] receivedData = new byte[read];
            Array.Copy(buffer, 0, receivedData, 0, read);

            if (m_bytesReceivedSoFarCount > 0)
                Log($"Already have {m_bytesReceivedSoFarCount} bytes queued. Processing {read} more bytes.");

            m_bytesReceivedSoFar.AddRange(receivedData);
            m_bytesReceivedSoFarCount = m_bytesReceivedSoFar.Count;

            // Zero here means there are too few bytes for the length field or the field is
            // unreadable; the loop is then skipped and the check at the end decides whether the
            // bytes are kept.
            var messageLength = GetMessageLength();
            while (messageLength > 0)
            {
                var message = string.Empty;

                if (EncryptionKey != null)
                {
                    if (m_bytesReceivedSoFarCount >= messageLength)
                    {
                        // The four length digits and the byte after them are not decrypted.
                        // Example: a length of 37 decrypts the 32 bytes at offsets 5 to 36 and
                        // removes all 37 from the pending bytes.
                        var dataToDecrypt = new byte[messageLength - 5];
                        Array.Copy(m_bytesReceivedSoFar.ToArray(), 5, dataToDecrypt, 0, dataToDecrypt.Length);
                        m_bytesReceivedSoFar.RemoveRange(0, messageLength);
                        m_bytesReceivedSoFarCount = m_bytesReceivedSoFar.Count;
                        message = m_vertXEncryptionService.Decrypt(dataToDecrypt, EncryptionKey);                        
                    }
                }
                else
                {
                    if (m_bytesReceivedSoFarCount >= messageLength)
                    {
                        // The whole frame, header included, becomes the message, so handlers see
                        // the code at its start.
                        message = Encoding.ASCII.GetString(m_bytesReceivedSoFar.ToArray(), 0, messageLength);
                        m_bytesReceivedSoFar.RemoveRange(0, messageLength);
                        m_bytesReceivedSoFarCount = m_bytesReceivedSoFar.Count;
                    }
                }
                
                // A frame made only of whitespace is consumed but not delivered. An empty message
                // with nothing left buffered simply ends the loop at the next length check.
                if (!string.IsNullOrEmpty(message))
                {
                    if (string.IsNullOrWhiteSpace(message))
                    {
                        Log($"The controller sent a message filled with empty spaces. Ignoring it.");
                    }
                    else
                    {
                        OnMessageReceivedHandler(message);
                    }
                }
                else
                {
                    if (m_bytesReceivedSoFarCount > 0)
                    {
                        Log($"The message the controller is sending has a length of {messageLength} bytes but we only have {m_bytesReceivedSoFarCount} bytes read from the socket. Waiting for more bytes to arrive.");
                        // Without the break the loop would spin, because reading the length again
                        // gives the same value while no new bytes arrive.
                        break; // Must break the loop when no message received
                    }
                }

                // Look for other messages
                messageLength = GetMessageLength();
            }

            // If bytes remain but no usable length could be read, the whole buffer is dropped.
            // Later frames can then only resynchronise from a fresh start. Fewer bytes than the
            // length needs are the start of the next frame and stay buffered, unless only spaces.
            if (messageLength == 0 && m_bytesReceivedSoFarCount > 0
                && (m_bytesReceivedSoFarCount >= (EncryptionKey != null ? 4 : 9) || m_bytesReceivedSoFar.All(b => b == (byte)' ')))
            {
                // Clearing resets framing, so the next read's first bytes are taken as the start
                // of a new frame.
                Log("The message the controller is sending seems to be garbage. Ignoring it.");
                m_bytesReceivedSoFar.Clear();
                m_bytesReceivedSoFarCount = 0;
            }
        }
        
        /// <summary>
        /// Sweeps the timed-out list on a pool thread, disabling the timer during the sweep so runs
        /// cannot overlap. Entries whose send time is over ten minutes old are removed, so a late
        /// reply stays recognisable for about 10 to 15 minutes depending on when the sweep runs.
        /// Once disposed it returns without re-enabling the timer.
        /// </summary>
        private void CleanupTimedoutQueries(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            System.Timers.Timer t = (System.Timers.Timer)sender;
            t.Enabled = false;

            if (Disposed)
            {
                return;
            }

            Log(string.Format(">> CleanupTimedoutQueries [Thrd {0}]: Processing {1} timedout entries", Thread.CurrentThread.ManagedThreadId, m_timedoutQueries.Count));
            if (m_timedoutQueries.Count > 0)
            {
                var now = DateTime.UtcNow;

                m_timedoutQueries.RemoveAll(e => (now - e.Item2).TotalMinutes > 10); // 10 minutes is largest timeout for most calls.
            }

            t.Enabled = true;
        }

        /// <summary>
        /// Worker loop with one request in flight. For the head item it writes the message and, if
        /// a reply is expected, waits up to the item's Timeout for m_responseWait, then compares
        /// the first four characters of m_lastResponse with ExpectedResponse. A match completes the
        /// item, a code owed to an earlier timed-out request causes another wait for the same item,
        /// and any other code drops it and reports a disconnection. With an empty queue it waits
        /// for work, disposal or a 30-second idle timeout.
        /// </summary>
        private void ProcessQueue()
        {
            // Set after a late reply was skipped, so the next pass waits again for the head item
            // without writing it a second time.
            var reprocessCurrentItem = false;
            // Index 0 is the dispose event, so WaitAny returning 0 means stop; index 1 is new work
            // from Queue.
            var waitHandles = new WaitHandle[] { m_diposeEvent, m_jobEvent };
            try
            {
                var stream = m_client.GetStream();

                if (stream.CanWrite)
                {
                    // The loop also ends when the socket reports disconnected; leaving through
                    // this condition, the dispose event or the Disposed break raises no
                    // Disconnected event from here.
                    while (m_client.Connected && !Disposed)
                    {
                        if (m_asyncResultQueue.Count > 0)
                        {
                            VertXAsyncResult result;
                            try
                            {
                                // Peeks rather than dequeues: the item stays at the head until its
                                // outcome is settled, so Dispose can still fail it if disposal
                                // interrupts the wait.
                                lock (m_asyncResultQueue) result = m_asyncResultQueue.Peek();
                            }
                            catch (InvalidOperationException)
                            {
                                Log(string.Format(">> Warning from the message queue processing unit: queue was emptied by another thread [Thrd {0}]", Thread.CurrentThread.ManagedThreadId));
                                continue;
                            }

                            TimeSpan waited;
                            if (!reprocessCurrentItem)
                            {
                                var buffer = this.EncryptMessage(result.Message);
                                Log(string.Format(">> Sending to unit [Thrd {0}]: \"{1}\"", Thread.CurrentThread.ManagedThreadId, result.Message));
                                
                                // Set before the write, as soon as such an item reaches the head.
                                if (result.LastMessage)
                                {
                                    LastMessageSent = true;
                                }

                                // Disposal may have started while the message was being encrypted;
                                // checked again so nothing is written once teardown has begun.
                                if (Disposed)
                                {
                                    break;
                                }

                                stream.Write(buffer, 0, buffer.Length);

                                // Items that expect no reply are removed right after the write and
                                // the loop moves on without waiting.
                                if (result.ResponseExpected == false)
                                {
                                    try
                                    {
                                        lock (m_asyncResultQueue) m_asyncResultQueue.Dequeue();
                                    }
                                    catch (InvalidOperationException)
                                    {
                                        Log(string.Format(">> Warning from the message queue processing unit: queue was emptied by another thread [Thrd {0}]", Thread.CurrentThread.ManagedThreadId));
                                    }
                                    continue;
                                }

                                // Send time keyed by cookie; if several items share a cookie such
                                // as -1, the latest write replaces the entry, and that is the item
                                // now being waited for.
                                m_timers[result.Cookie] = DateTime.UtcNow;
                            }

                            Log(string.Format(">> Waiting for response [Thrd {0}]. ident: {1}", Thread.CurrentThread.ManagedThreadId, result.Cookie));
                            // Cleared before waiting, so only the pass right after a skipped late
                            // reply avoids writing again.
                            reprocessCurrentItem = false;
                            // Each wait gets the full Timeout again, so after a skipped late reply
                            // the total can exceed it. Example: Timeout 10 s and a late reply
                            // skipped after 3 s leaves up to 10 s more, 13 s in all.
                            var success = m_responseWait.WaitOne(result.Timeout);
                            // Measured from the original send time, so it covers repeated waits as
                            // well.
                            waited = DateTime.UtcNow - m_timers[result.Cookie];
                            if (!success)
                            {
                                Log(string.Format(">> No response received [Thrd {0}]. ident: {1}", System.Threading.Thread.CurrentThread.ManagedThreadId, result.Cookie));

                                try
                                {
                                    // Compares the time since sending with the timeout to choose
                                    // between the two warning texts.
                                    if (waited >= result.Timeout)
                                    {
                                        ExtensionManager.Instance.Trace(ShortMac, System.Diagnostics.TraceLevel.Warning, string.Format("Unit did not respond to message {0} within the alloted period of {1}", result.Message, ShowTime(result.Timeout)));
                                    }
                                    else
                                    {
                                        ExtensionManager.Instance.Trace(ShortMac, System.Diagnostics.TraceLevel.Warning, string.Format("The wait of up to {0} for message {1} to be answered was prematurely interrupted after {2}. Maybe an out of order message was received and we decided to reset the connection with the unit.", ShowTime(result.Timeout), result.Message, ShowTime(waited)));
                                    }

                                    // The head item is removed before it is reported, so the next
                                    // pass moves to the following request.
                                    lock (m_asyncResultQueue) m_asyncResultQueue.Dequeue();
                                }
                                catch (Exception)
                                {

                                }

                                // DisconnectOnTimeout items end the session and are passed to
                                // Disconnected; the others are reported as timed out and the
                                // session continues with the next item.
                                if (result.DisconnectOnTimeout)
                                {
                                    OnDisconnected(new Exception("Response timed out."), result);
                                }
                                else
                                {
                                    OnResponseTimedout(result);
                                }

                                continue;
                            }


                            int responseCode;
                            // A reply whose first four characters are not digits drops the head
                            // item and the loop carries on with the next one; no disconnection
                            // follows.
                            if (!int.TryParse(m_lastResponse.Substring(0, 4), out responseCode))
                            {
                                EventLogService.WriteErrorEntryFormat("Last response from [{1}] is not a known message number: \"{0}\"", m_lastResponse, ShortMac);
                                try
                                {
                                    lock (m_asyncResultQueue) m_asyncResultQueue.Dequeue();
                                }
                                catch (InvalidOperationException)
                                {
                                    Log(string.Format(">> Warning from the message queue processing unit: queue was emptied by another thread [Thrd {0}]", Thread.CurrentThread.ManagedThreadId));
                                }

                                continue;
                            }

                            if (responseCode == 9920 && result.ExpectedResponse == 1062)
                            {
                                /*
                                 * "The expected behavior of the unit for setting access to a nonexistent user is to simply respond with ACK and
                                 * do nothing further; the response 9920 is unexpected in this case, as it indicates that the unit tried to
                                 * process the message and failed. Either of these errors are only logged by our software and otherwise ignored,
                                 * so this can be mitigated by a simple 0019 -> 0012;0; translation in extension code, as that is what our VertX
                                 * interface expects to receive in this specific case, and what the unit ought to have sent."
                                 */
                                Log("Expecting 1062 but received 9920, faking the response to let the code continue with no errors");
                                // Both the code and the stored reply are replaced, so the match
                                // branch below completes the item with this reply and, for a
                                // cookie -1 item, a Result of 0.
                                responseCode = 1062;
                                m_lastResponse = "1062;0012;0;";
                            }

                            // A match finishes the head item; the branch below splits on how the
                            // caller waits for the outcome.
                            if (responseCode == result.ExpectedResponse)
                            {
                                try
                                {
                                    lock (m_asyncResultQueue) m_asyncResultQueue.Dequeue();
                                }
                                catch (InvalidOperationException)
                                {
                                    Log(string.Format(">> Warning from the message queue processing unit: queue was emptied by another thread [Thrd {0}]", Thread.CurrentThread.ManagedThreadId));
                                }
                                Log(string.Format(">> Expected response received [Thrd {0}]. ident: {1}, T: {3}, Msg: \"{2}\"", Thread.CurrentThread.ManagedThreadId, result.Cookie, m_lastResponse, ShowTime(waited)));
                                result.Response = m_lastResponse;

                                // Items with a cookie are reported to the manager and disposed
                                // here; cookie -1 marks a caller blocked on the item's wait
                                // handle, which instead gets the parsed third field and a signal.
                                if (result.Cookie != -1)
                                {
                                    OnResponseReceived(result.Cookie, m_lastResponse);
                                    result.Dispose();
                                }
                                else
                                {
                                    var splitResponse = m_lastResponse.Split(';');

                                    if (splitResponse.Length >= 3)
                                    {
                                        // Example: 1019;0012;0; gives Result 0, and a reply with
                                        // fewer than three fields gives -1. A non-numeric third
                                        // field throws, which ends the worker through the general
                                        // catch with a disconnection.
                                        result.Result = int.Parse(splitResponse[2]);
                                    }
                                    else
                                    {
                                        result.Result = -1;
                                    }

                                    // The waiting caller may already have disposed the handle; the
                                    // signal is then skipped.
                                    try
                                    {
                                        ((ManualResetEvent)result.AsyncWaitHandle).Set();
                                    }
                                    catch (ObjectDisposedException)
                                    {
                                        // do nothing
                                    }
                                }
                            }
                            else
                            {
                                // Looks for a timed-out request with the same expected code; the
                                // first one found is taken as the owner of this reply.
                                var timedout = m_timedoutQueries.Find(e => e.Item1.ExpectedResponse == responseCode);
                                if (timedout != null)
                                {
                                    Log(string.Format(">> Timedout response received [Thrd {0}]. Code: {1}, Msg: \"{2}\". Ignoring...", Thread.CurrentThread.ManagedThreadId, responseCode, m_lastResponse));
                                    // The entry is removed so a second reply with that code is not
                                    // skipped again, and the current item is waited for once more.
                                    reprocessCurrentItem = true;
                                    m_timedoutQueries.Remove(timedout);
                                    continue;
                                }
                                
                                try
                                {
                                    lock (m_asyncResultQueue) m_asyncResultQueue.Dequeue();
                                }
                                catch (InvalidOperationException)
                                {
                                    Log(string.Format(">> Warning from the message queue processing unit: queue was emptied by another thread [Thrd {0}]", Thread.CurrentThread.ManagedThreadId));
                                }
                                // Any other code drops the head item and ends the session; the
                                // message records the wait time and both codes.
                                OnDisconnected(new Exception(string.Format("Unexpected response received [Thrd {0}]. ident: {1}, T: {4} ms, Code: {2}, Expected code: {3}, Msg: \"{5}\"", Thread.CurrentThread.ManagedThreadId, result.Cookie, responseCode, result.ExpectedResponse, ShowTime(waited), m_lastResponse)));
                            }
                        }
                        else
                        {
                            // With nothing queued, wake on disposal, on new work signalled by
                            // Queue, or after 30 seconds.
                            var waitResult = WaitHandle.WaitAny(waitHandles, TimeSpan.FromSeconds(30));
                            if (waitResult == 0)
                            {
                                break;
                            }
                            
                            // 258 is WaitHandle.WaitTimeout. A zero-length write is made on each
                            // idle timeout; if the stream has failed, the exception takes one of
                            // the catch paths below and reports a disconnection.
                            if (waitResult == 258 && !Disposed) // Timedout waiting.
                            {
                                stream.Write(new byte[0], 0, 0);
                            }
                        }
                    }
                }
            }
            catch (ObjectDisposedException ex)
            {
                // Every exit by exception reports a disconnection. Closing the client in Dispose
                // makes later stream calls throw, which also arrives here.
                ExtensionManager.Instance.Trace(ShortMac, TraceLevel.Error, ex.Message);
                OnDisconnected(ex);
            }
            catch (IOException x)
            {
                OnDisconnected(x);
            }
            catch (InvalidOperationException x)
            {
                ExtensionManager.Instance.Trace(ShortMac, TraceLevel.Error, x.Message);
                OnDisconnected(x);
            }
            catch (Exception x)
            {
                EventLogService.WriteErrorEntryFormat("VertXConnection: Exception occurred in ProcessQueue(). Exception:\n {0}", x);
                OnDisconnected(x);
            }
        }

        /// <summary>
        /// Formats a duration with its two largest units. Examples: 250 ms gives 250 ms, 1500 ms
        /// gives 1.500 s, 90 s gives 1 m 30 s and 26 h gives 1 d 2 h.
        /// </summary>
        private static string ShowTime(TimeSpan span)
        {
            if (span.TotalMilliseconds < 1000)
            {
                return string.Format("{0} ms", span.Milliseconds);
            }
            if (span.TotalSeconds < 60)
            {
                return string.Format("{0}.{1} s", span.Seconds, span.Milliseconds);
            }
            if (span.TotalMinutes < 60)
            {
                return string.Format("{0} m {1} s", span.Minutes, span.Seconds);
            }
            if (span.TotalHours < 24)
            {
                return string.Format("{0} h {1} m", span.Hours, span.Minutes);
            }

            return string.Format("{0} d {1} h", span.Days, span.Hours);
        }

        #endregion

        /// <summary>
        /// Called for every received message: records the time, marks that traffic has started so
        /// the HereIAm setter may rearm the timer, and pushes the one-shot deadline
        /// m_hereIAmTimeout into the future. With the watchdog disabled, the Change call stops the
        /// timer instead.
        /// </summary>
        private void ProcessHereIAm()
        {
            m_hereIAmLastSeen = DateTime.Now;
            m_hereIAmReceivedOnce = true;

            try
            {
                var timer = m_hereIAmTimer;

                if (timer != null && !timer.Change(m_hereIAmTimeout, s_disabledPeriod))
                {
                    Log(string.Format("ProcessHereIAm: changing HereIAm timeout timer to kick in {0} failed.", m_hereIAmTimeout));
                }
            }
            catch (Exception x)
            {
                Log(x.ToString());
            }
        }

        /// <summary>
        /// Self-test for framing: feeds canned controller text through the owner's ProcessData in
        /// packet-sized slices and checks each delivered message against a queue of expected
        /// strings. It works directly on the owner's private buffer and handler field.
        /// </summary>
        internal class VertXConnectionTester
        {
            private readonly VertXConnection m_home;
            private Queue<string> m_results;
            /// <summary>
            /// Slice size, so long messages reach ProcessData in several calls as if split across
            /// reads. Example: a 4011-byte message arrives as 1400, 1400 and 1211 bytes.
            /// </summary>
            private const int m_packetSize = 1400;

            internal VertXConnectionTester(VertXConnection home)
            {
                m_home = home;
            }

            internal void PerformTests()
            {
                /*
                 * A customer reported that VertX devices would frequently disconnect and complain with a non-printable bundle disconnect error.
                 * The controller data can arrive split across several packets of 1400 bytes, and several messages can arrive in the same packet.
                 */
                m_results = new Queue<string>();
                // Expected deliveries in order; the first input below must come out unchanged as
                // this single message.
                m_results.Enqueue("1065;4011;1060;000515;1;20;2;20;220;17:01:39 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;5847^1060;000516;19;20;4;20;220;17:01:48 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1003;1^1060;000517;19;20;4;20;220;17:02:26 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1021;1^1060;000518;11;20;3;122;200;17:11:15 UTC 06/26/2013;00:06:8E:02:20:3A;0;1^1060;000519;11;20;3;122;200;17:11:15 UTC 06/26/2013;00:06:8E:02:20:3A;2;1^1060;000520;11;20;3;122;200;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;3;1^1060;000521;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1100;0^1060;000522;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1000;0^1060;000523;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1001;0^1060;000524;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1002;0^1060;000525;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1003;1^1060;000526;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1004;0^1060;000527;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1005;0^1060;000528;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1006;0^1060;000529;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1019;0^1060;000530;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1020;0^1060;000531;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1021;0^1060;000532;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1022;0^1060;000533;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1101;0^1060;000534;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1102;0^1060;000535;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1103;0^1060;000536;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1104;0^1060;000537;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1105;0^1060;000538;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1106;0^1060;000539;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1019;1^1060;000540;20;20;4;21;200;17:11:31 UTC 06/26/2013;00:06:8E:02:20:3A;1000;0^1060;000541;20;20;4;21;200;17:11:31 UTC 06/26/2013;00:06:8E:02:20:3A;1001;0^1060;000542;20;20;4;21;200;17:11:31 UTC 06/26/2013;00:06:8E:02:20:3A;1002;0^1060;000543;20;20;4;21;200;17:11:31 UTC 06/26/2013;00:06:8E:02:20:3A;1003;0^1060;000544;20;20;4;21;200;17:11:31 UTC 06/26/2013;00:06:8E:02:20:3A;1004;0^1060;000545;20;20;4;21;200;17:11:31 UTC 06/26/2013;00:06:8E:02:20:3A;1100;0^1060;000546;20;20;4;21;200;17:11:31 UTC 06/26/2013;00:06:8E:02:20:3A;1101;0^1060;000547;20;20;4;21;200;17:11:31 UTC 06/26/2013;00:06:8E:02:20:3A;1102;0^1060;000548;20;20;4;21;200;17:11:31 UTC 06/26/2013;00:06:8E:02:20:3A;1103;0^1060;000549;20;20;4;21;200;17:11:31 UTC 06/26/2013;00:06:8E:02:20:3A;1104;0^1060;000550;11;20;3;122;200;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;1^1060;000551;11;20;3;122;200;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;2;1^1060;000552;11;20;3;122;200;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;3;1^1060;000553;19;20;4;20;220;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1100;0^1060;000554;19;20;4;20;220;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1000;0^1060;000555;19;20;4;20;220;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1001;0^1060;000556;19;20;4;20;220;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1002;0^1060;000557;19;20;4;20;220;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1003;1^1060;000558;19;20;4;20;220;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1004;0^1060;000559;19;20;4;20;220;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1005;0^1060;000560;19;20;4;20;220;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1006;0^1060;000561;19;20;4;20;220;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1019;0^1060;000562;19;20;4;20;220;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1020;0^1060;000563;19;20;4;20;220;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1021;0^1060;000564;19;20;4;20;220;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1022;0^1060;000565;19;20;4;20;220;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1101;0^");
                m_results.Enqueue("1019;0032;0;06;26;2013;18;48;39;");

                m_results.Enqueue("1065;4011;1060;000515;1;20;2;20;220;17:01:39 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;5847^1060;000516;19;20;4;20;220;17:01:48 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1003;1^1060;000517;19;20;4;20;220;17:02:26 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1021;1^1060;000518;11;20;3;122;200;17:11:15 UTC 06/26/2013;00:06:8E:02:20:3A;0;1^1060;000519;11;20;3;122;200;17:11:15 UTC 06/26/2013;00:06:8E:02:20:3A;2;1^1060;000520;11;20;3;122;200;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;3;1^1060;000521;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1100;0^1060;000522;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1000;0^1060;000523;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1001;0^1060;000524;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1002;0^1060;000525;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1003;1^1060;000526;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1004;0^1060;000527;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1005;0^1060;000528;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1006;0^1060;000529;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1019;0^1060;000530;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1020;0^1060;000531;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1021;0^1060;000532;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1022;0^1060;000533;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1101;0^1060;000534;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1102;0^1060;000535;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1103;0^1060;000536;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1104;0^1060;000537;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1105;0^1060;000538;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1106;0^1060;000539;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1019;1^1060;000540;20;20;4;21;200;17:11:31 UTC 06/26/2013;00:06:8E:02:20:3A;1000;0^1060;000541;20;20;4;21;200;17:11:31 UTC 06/26/2013;00:06:8E:02:20:3A;1001;0^1060;000542;20;20;4;21;200;17:11:31 UTC 06/26/2013;00:06:8E:02:20:3A;1002;0^1060;000543;20;20;4;21;200;17:11:31 UTC 06/26/2013;00:06:8E:02:20:3A;1003;0^1060;000544;20;20;4;21;200;17:11:31 UTC 06/26/2013;00:06:8E:02:20:3A;1004;0^1060;000545;20;20;4;21;200;17:11:31 UTC 06/26/2013;00:06:8E:02:20:3A;1100;0^1060;000546;20;20;4;21;200;17:11:31 UTC 06/26/2013;00:06:8E:02:20:3A;1101;0^1060;000547;20;20;4;21;200;17:11:31 UTC 06/26/2013;00:06:8E:02:20:3A;1102;0^1060;000548;20;20;4;21;200;17:11:31 UTC 06/26/2013;00:06:8E:02:20:3A;1103;0^1060;000549;20;20;4;21;200;17:11:31 UTC 06/26/2013;00:06:8E:02:20:3A;1104;0^1060;000550;11;20;3;122;200;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;1^1060;000551;11;20;3;122;200;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;2;1^1060;000552;11;20;3;122;200;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;3;1^1060;000553;19;20;4;20;220;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1100;0^1060;000554;19;20;4;20;220;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1000;0^1060;000555;19;20;4;20;220;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1001;0^1060;000556;19;20;4;20;220;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1002;0^1060;000557;19;20;4;20;220;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1003;1^1060;000558;19;20;4;20;220;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1004;0^1060;000559;19;20;4;20;220;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1005;0^1060;000560;19;20;4;20;220;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1006;0^1060;000561;19;20;4;20;220;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1019;0^1060;000562;19;20;4;20;220;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1020;0^1060;000563;19;20;4;20;220;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1021;0^1060;000564;19;20;4;20;220;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1022;0^1060;000565;19;20;4;20;220;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1101;0^");
                m_results.Enqueue("1019;0032;0;06;26;2013;18;48;39;");
                // A 12-byte frame whose tail is two spaces is still delivered, because only
                // messages made entirely of whitespace are dropped.
                m_results.Enqueue("1019;0012;  ");

                m_results.Enqueue("1073;0094;0342C417000000000000000000000000;26;0001;00;0;00:06:8E:00:11:5B;15;26;45;06;07;2013;");
                m_results.Enqueue("1065;0118;1060;004537;2;20;1;40;220;15:26:44 UTC 06/07/2013;00:06:8E:00:11:5B;0;0;0342C417000000000000000000000000;26^");
                m_results.Enqueue("1019;0032;0;06;26;2013;18;48;39;");

                // Blank inputs appear here but not among the expected messages, since ProcessData
                // clears buffers holding only spaces; the 1073 and 1065 frames arrive in one input
                // but are expected as two messages, testing frames back to back.
                MockDataFromSocket(new List<string> {
                    "1065;4011;1060;000515;1;20;2;20;220;17:01:39 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;5847^1060;000516;19;20;4;20;220;17:01:48 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1003;1^1060;000517;19;20;4;20;220;17:02:26 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1021;1^1060;000518;11;20;3;122;200;17:11:15 UTC 06/26/2013;00:06:8E:02:20:3A;0;1^1060;000519;11;20;3;122;200;17:11:15 UTC 06/26/2013;00:06:8E:02:20:3A;2;1^1060;000520;11;20;3;122;200;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;3;1^1060;000521;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1100;0^1060;000522;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1000;0^1060;000523;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1001;0^1060;000524;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1002;0^1060;000525;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1003;1^1060;000526;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1004;0^1060;000527;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1005;0^1060;000528;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1006;0^1060;000529;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1019;0^1060;000530;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1020;0^1060;000531;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1021;0^1060;000532;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1022;0^1060;000533;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1101;0^1060;000534;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1102;0^1060;000535;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1103;0^1060;000536;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1104;0^1060;000537;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1105;0^1060;000538;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1106;0^1060;000539;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1019;1^1060;000540;20;20;4;21;200;17:11:31 UTC 06/26/2013;00:06:8E:02:20:3A;1000;0^1060;000541;20;20;4;21;200;17:11:31 UTC 06/26/2013;00:06:8E:02:20:3A;1001;0^1060;000542;20;20;4;21;200;17:11:31 UTC 06/26/2013;00:06:8E:02:20:3A;1002;0^1060;000543;20;20;4;21;200;17:11:31 UTC 06/26/2013;00:06:8E:02:20:3A;1003;0^1060;000544;20;20;4;21;200;17:11:31 UTC 06/26/2013;00:06:8E:02:20:3A;1004;0^1060;000545;20;20;4;21;200;17:11:31 UTC 06/26/2013;00:06:8E:02:20:3A;1100;0^1060;000546;20;20;4;21;200;17:11:31 UTC 06/26/2013;00:06:8E:02:20:3A;1101;0^1060;000547;20;20;4;21;200;17:11:31 UTC 06/26/2013;00:06:8E:02:20:3A;1102;0^1060;000548;20;20;4;21;200;17:11:31 UTC 06/26/2013;00:06:8E:02:20:3A;1103;0^1060;000549;20;20;4;21;200;17:11:31 UTC 06/26/2013;00:06:8E:02:20:3A;1104;0^1060;000550;11;20;3;122;200;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;1^1060;000551;11;20;3;122;200;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;2;1^1060;000552;11;20;3;122;200;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;3;1^1060;000553;19;20;4;20;220;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1100;0^1060;000554;19;20;4;20;220;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1000;0^1060;000555;19;20;4;20;220;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1001;0^1060;000556;19;20;4;20;220;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1002;0^1060;000557;19;20;4;20;220;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1003;1^1060;000558;19;20;4;20;220;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1004;0^1060;000559;19;20;4;20;220;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1005;0^1060;000560;19;20;4;20;220;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1006;0^1060;000561;19;20;4;20;220;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1019;0^1060;000562;19;20;4;20;220;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1020;0^1060;000563;19;20;4;20;220;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1021;0^1060;000564;19;20;4;20;220;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1022;0^1060;000565;19;20;4;20;220;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1101;0^",
                    "1019;0032;0;06;26;2013;18;48;39;",
                    " ",
                    "1065;4011;1060;000515;1;20;2;20;220;17:01:39 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;5847^1060;000516;19;20;4;20;220;17:01:48 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1003;1^1060;000517;19;20;4;20;220;17:02:26 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1021;1^1060;000518;11;20;3;122;200;17:11:15 UTC 06/26/2013;00:06:8E:02:20:3A;0;1^1060;000519;11;20;3;122;200;17:11:15 UTC 06/26/2013;00:06:8E:02:20:3A;2;1^1060;000520;11;20;3;122;200;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;3;1^1060;000521;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1100;0^1060;000522;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1000;0^1060;000523;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1001;0^1060;000524;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1002;0^1060;000525;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1003;1^1060;000526;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1004;0^1060;000527;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1005;0^1060;000528;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1006;0^1060;000529;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1019;0^1060;000530;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1020;0^1060;000531;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1021;0^1060;000532;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1022;0^1060;000533;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1101;0^1060;000534;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1102;0^1060;000535;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1103;0^1060;000536;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1104;0^1060;000537;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1105;0^1060;000538;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1106;0^1060;000539;19;20;4;20;220;17:11:16 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1019;1^1060;000540;20;20;4;21;200;17:11:31 UTC 06/26/2013;00:06:8E:02:20:3A;1000;0^1060;000541;20;20;4;21;200;17:11:31 UTC 06/26/2013;00:06:8E:02:20:3A;1001;0^1060;000542;20;20;4;21;200;17:11:31 UTC 06/26/2013;00:06:8E:02:20:3A;1002;0^1060;000543;20;20;4;21;200;17:11:31 UTC 06/26/2013;00:06:8E:02:20:3A;1003;0^1060;000544;20;20;4;21;200;17:11:31 UTC 06/26/2013;00:06:8E:02:20:3A;1004;0^1060;000545;20;20;4;21;200;17:11:31 UTC 06/26/2013;00:06:8E:02:20:3A;1100;0^1060;000546;20;20;4;21;200;17:11:31 UTC 06/26/2013;00:06:8E:02:20:3A;1101;0^1060;000547;20;20;4;21;200;17:11:31 UTC 06/26/2013;00:06:8E:02:20:3A;1102;0^1060;000548;20;20;4;21;200;17:11:31 UTC 06/26/2013;00:06:8E:02:20:3A;1103;0^1060;000549;20;20;4;21;200;17:11:31 UTC 06/26/2013;00:06:8E:02:20:3A;1104;0^1060;000550;11;20;3;122;200;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;1^1060;000551;11;20;3;122;200;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;2;1^1060;000552;11;20;3;122;200;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;3;1^1060;000553;19;20;4;20;220;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1100;0^1060;000554;19;20;4;20;220;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1000;0^1060;000555;19;20;4;20;220;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1001;0^1060;000556;19;20;4;20;220;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1002;0^1060;000557;19;20;4;20;220;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1003;1^1060;000558;19;20;4;20;220;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1004;0^1060;000559;19;20;4;20;220;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1005;0^1060;000560;19;20;4;20;220;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1006;0^1060;000561;19;20;4;20;220;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1019;0^1060;000562;19;20;4;20;220;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1020;0^1060;000563;19;20;4;20;220;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1021;0^1060;000564;19;20;4;20;220;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1022;0^1060;000565;19;20;4;20;220;17:53:59 UTC 06/26/2013;00:06:8E:02:20:3A;0;0;1101;0^",
                    "   ",
                    "1019;0032;0;06;26;2013;18;48;39;",
                    "1019;0012;  ",
                    "1073;0094;0342C417000000000000000000000000;26;0001;00;0;00:06:8E:00:11:5B;15;26;45;06;07;2013;1065;0118;1060;004537;2;20;1;40;220;15:26:44 UTC 06/07/2013;00:06:8E:00:11:5B;0;0;0342C417000000000000000000000000;26^",
                    "1019;0032;0;06;26;2013;18;48;39;" });
            }

            /// <summary>
            /// Redirects the owner's handler to the checker, clears the pending bytes, feeds each
            /// input in slices of m_packetSize bytes, and restores OnMessageReceived at the end.
            /// Bytes left over from one input carry into the next, as they would across reads.
            /// </summary>
            private void MockDataFromSocket(IEnumerable<string> inputs)
            {
                // Avoids enumerating the input twice when it is not already an array.
                var asList = inputs as string[] ?? inputs.ToArray();
                m_home.Log(string.Format("VertXConnectionTester: Processing {0} mocked controller messages", asList.Count()));

                // While redirected, delivered messages are neither acknowledged on the socket nor
                // forwarded to the manager.
                m_home.OnMessageReceivedHandler = MockedOnMessageReceived;

                // Starts from an empty buffer so earlier live traffic cannot shift the framing of
                // the test inputs.
                m_home.m_bytesReceivedSoFar.Clear();
                m_home.m_bytesReceivedSoFarCount = 0;
                foreach (string msg in asList)
                {
                    m_home.Log(string.Format("VertXConnectionTester: Processing mocked controller message \"{0}\"", msg));

                    // ASCII bytes match what ProcessData decodes for plain frames, since no key is
                    // involved here.
                    var asAscii = System.Text.Encoding.ASCII.GetBytes(msg);
                    var tmpBuffer = new byte[m_packetSize];
                    var nextVertConnection = 0;

                    // nextVertConnection is the offset of the next slice; slices are copied into
                    // the same temporary buffer, which ProcessData copies out on every call.
                    do
                    {
                        var remainingLength = asAscii.Length - nextVertConnection;
                        var theseBytes = remainingLength <= m_packetSize ? remainingLength : m_packetSize;
                        Array.Copy(asAscii, nextVertConnection, tmpBuffer, 0, theseBytes);
                        m_home.ProcessData(tmpBuffer, theseBytes);

                        nextVertConnection += m_packetSize;
                    } while (nextVertConnection <= asAscii.Length);
                }

                // Restores the real handler so later traffic is acknowledged and forwarded again.
                m_home.OnMessageReceivedHandler = m_home.OnMessageReceived;
            }

            /// <summary>
            /// Pairs each delivery with the next expected string in order and logs OK! or FAIL!; a
            /// mismatch is only logged and does not stop the run.
            /// </summary>
            private void MockedOnMessageReceived(string message)
            {
                var expectedMessage = m_results.Dequeue();
                m_home.Log(string.Format("VertXConnectionTester [{0}]: Received message \"{1}\"", message == expectedMessage ? "OK!" : "FAIL!", message));
            }
        }
    }
}
