/*
 * Opens and runs the secure command channel to one unit. The host connects over TCP, optionally
 * wrapped in TLS, sends a request, reads the unit's plain greeting, sets up frame encryption when
 * the greeting asks for it, and acknowledges. After that handshake a background reader thread owns
 * every read, while callers write through a shared lock. A command registers the answer it expects
 * before sending and blocks until the reader hands over the matching frame or the response timeout
 * passes. Unsolicited frames are acknowledged on the reader thread, and a watchdog timer closes
 * the channel when frames stop arriving. Disconnect and Dispose share one flag, so teardown
 * happens at most once.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Device_Configuration;
using Lantedor.AccessControl.Extensions.HID.VertX.Interfaces.FS;

namespace Lantedor.AccessControl.Extensions.HID.VertX.FS
{
    public static class CommunicationClients
    {
        /// <summary>
        /// Every client starts unconnected; ConnectVertXAsync must run before any command, file
        /// transfer or watchdog call.
        /// </summary>
        public static ICommunicationClient CreateCommunicationClient(ConnectionParams parameters) => new OpinClient(parameters);

        /// <summary>
        /// The host-command channel of the secure driver: TLS (the host shows its certificate, the unit's must carry the
        /// public key the descriptor keeps) or plain TCP whose frames go through the crypto. The host asks with 0045; the
        /// unit greets with 1042 (plain frames "CCCC;LLLL;…") or 1043 (each frame is its length in four digits, ';' and the
        /// cipher text, under the key made from the greeting); the host acknowledges with 0070. Alarms, bundles, lookups,
        /// heartbeats and HereIAm are acknowledged as they come; any other frame answers the command that waits for it.
        /// Files go through the same channel in base64 pieces: 0030 "path;offset;data;" writes (offset 0 starts the file
        /// again), 0033 "path;offset;" reads (an empty piece ends the file), 0029 "path;" deletes, 0096 reboots; each
        /// answer's first field is 0 on success.
        /// </summary>
        private sealed class OpinClient : ICommunicationClient
        {
            /// <summary>
            /// Raw bytes per upload piece; base64 turns 3000 bytes into 4000 characters in each
            /// 0030 frame.
            /// </summary>
            private const int FilePiece = 3000;

            private readonly ConnectionParams m_parameters;
            /// <summary>
            /// Serialises whole frames on the stream, since command sends and the reader thread's
            /// acknowledgements can write at the same moment.
            /// </summary>
            private readonly object m_writeLock = new object();
            /// <summary>
            /// Allows one command in flight, because Dispatch can match an answer only against the
            /// single pending entry.
            /// </summary>
            private readonly SemaphoreSlim m_commandLock = new SemaphoreSlim(1, 1);
            private TcpClient m_tcp;
            private Stream m_stream;
            private bool m_encryptedFrames;
            /// <summary>
            /// The expected answer prefix and the completion the reader fills. It is written by the
            /// command thread and read by the reader thread, hence volatile. It is null when no
            /// command waits, so stray answers are dropped.
            /// </summary>
            private volatile Tuple<string, TaskCompletionSource<string>> m_pending;
            /// <summary>
            /// Time of the last frame of any kind, not only HereIAm; the watchdog compares against
            /// it.
            /// </summary>
            private DateTime m_lastSeen;
            private Timer m_watchDog;
            /// <summary>
            /// Set from 0 to 1 only with Interlocked.Exchange, so Disconnect and Dispose run their
            /// teardown once between them.
            /// </summary>
            private int m_disconnected;

            public OpinClient(ConnectionParams parameters)
            {
                m_parameters = parameters;
            }

            public event EventHandler<string> OnDisconnected;
            public event EventHandler<Alarm> OnAlarm;
            public event EventHandler<TraceEvent> OnTrace;

            public PhysicalAddress MacAddress { get; private set; } = PhysicalAddress.None;

            /// <summary>
            /// Null before connecting.
            /// </summary>
            public IPEndPoint LocalEndPoint => (IPEndPoint)m_tcp?.Client?.LocalEndPoint;

            /// <summary>
            /// TLS is chosen by the type of the crypto object in the parameters, not by a separate
            /// setting.
            /// </summary>
            private bool IsTls => m_parameters.Crypto is Lantedor.AccessControl.Extensions.HID.VertX.Secure.Extension.VertXSSLCrypto;

            public async Task ConnectVertXAsync(CancellationToken token)
            {
                m_tcp = new TcpClient { NoDelay = true };
                // Cancelling closes the client, which makes the pending connect fail instead of
                // hanging; the registration is dropped once the connect ends.
                using (token.Register(() => m_tcp.Close()))
                    await m_tcp.ConnectAsync(m_parameters.Address, m_parameters.Port).ConfigureAwait(false);
                m_stream = m_tcp.GetStream();
                if (IsTls)
                {
                    var tls = new SslStream(m_stream, false, ServerCertificateMatches);
                    var certificates = new X509CertificateCollection();
                    if (m_parameters.ClientCertificate != null)
                        certificates.Add(m_parameters.ClientCertificate);
                    // Only TLS 1.2 is offered and revocation is not checked (the last argument);
                    // the host's certificate is sent only when one is configured.
                    await tls.AuthenticateAsClientAsync(m_parameters.Address.ToString(), certificates, SslProtocols.Tls12, false).ConfigureAwait(false);
                    m_stream = tls;
                }
                // A plain frame whose second field is its own length: "0045;0010;" is 10
                // characters.
                Write(Encoding.ASCII.GetBytes("0045;0010;"));
                // The greeting is always read as a plain frame, because frame encryption starts
                // only after it has been seen.
                var greeting = ReadPlainFrame() ?? throw new IOException("The unit closed the connection before its greeting.");
                if (!greeting.StartsWith("1042") && !greeting.StartsWith("1043"))
                    throw new IOException("Connection refused by the unit: " + greeting);
                Trace("<< " + greeting);
                // The MAC is the greeting's third field; PhysicalAddress.Parse wants hyphens, so
                // "00:06:8e:02:20:3a" becomes "00-06-8E-02-20-3A".
                MacAddress = PhysicalAddress.Parse(greeting.Split(';')[2].ToUpperInvariant().Replace(':', '-'));
                // From here on both directions use the framed cipher, so the crypto must be
                // initialised from the greeting before the acknowledgement goes through it.
                m_encryptedFrames = greeting.StartsWith("1043");
                if (m_encryptedFrames)
                    await m_parameters.Crypto.Init(greeting).ConfigureAwait(false);
                // Sent after the switch, so under a 1043 greeting the acknowledgement already goes
                // out encrypted.
                await SendAsync("0070;0010;").ConfigureAwait(false);
                m_lastSeen = DateTime.UtcNow;
                // The reader starts only after the handshake, so it never competes with the
                // greeting read above; as a background thread it does not keep the process alive.
                var reader = new Thread(ReadLoop) { IsBackground = true, Name = "VertX secure channel " + m_parameters.Address };
                reader.Start();
            }

            /// <summary>
            /// Called during the TLS handshake; it compares the unit's certificate public key, as a
            /// hex string, with the configured key regardless of letter case.
            /// </summary>
            private bool ServerCertificateMatches(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
                => string.IsNullOrEmpty(m_parameters.ServerPublicKey)
                   || string.Equals(certificate?.GetPublicKeyString(), m_parameters.ServerPublicKey, StringComparison.OrdinalIgnoreCase);

            public Task StartWatchDogAsync(CancellationToken token)
            {
                // Twice the HereIAm interval tolerates one missed heartbeat: a 30-second interval
                // gives 60 seconds, and a zero interval gives no timer at all.
                var timeout = TimeSpan.FromTicks(VertXConfiguration.Config.HereIAm.Ticks * 2);
                // Reset so that time spent before the watchdog started does not count.
                m_lastSeen = DateTime.UtcNow;
                m_watchDog?.Dispose();
                if (timeout > TimeSpan.Zero)
                {
                    // The first check comes after one full timeout and then every second; every
                    // frame ReadLoop reads pushes m_lastSeen forward.
                    m_watchDog = new Timer(_ =>
                    {
                        if (DateTime.UtcNow - m_lastSeen > timeout)
                            Disconnect("Stopped receiving expected HereIAm from the VertX");
                    }, null, timeout, TimeSpan.FromSeconds(1));
                }
                return Task.CompletedTask;
            }

            public Task StopWatchDogAsync(CancellationToken token)
            {
                m_watchDog?.Dispose();
                m_watchDog = null;
                return Task.CompletedTask;
            }

            /// <summary>
            /// Blocks the caller while it waits for the command slot, the write and the answer. It
            /// returns the whole matching frame, or null on timeout or when the channel closes
            /// meanwhile.
            /// </summary>
            public string SendVertXCommand(string command, string expectedResponse)
            {
                m_commandLock.Wait();
                try
                {
                    var answer = new TaskCompletionSource<string>();
                    // Registered before sending, so an answer that arrives before the wait starts
                    // is still matched.
                    m_pending = Tuple.Create(expectedResponse, answer);
                    SendAsync(command).Wait();
                    if (!answer.Task.Wait(VertXConfiguration.Config.ResponseTimeout))
                    {
                        Trace("No answer to " + command);
                        return null;
                    }
                    return answer.Task.Result;
                }
                finally
                {
                    // Cleared before the slot is released, so a late answer to this command cannot
                    // complete the next one.
                    m_pending = null;
                    m_commandLock.Release();
                }
            }

            /// <summary>The fields of the answer to a command, when its first field is 0; else null.</summary>
            private string[] Call(int code, string body)
            {
                // The expected answer code is the command code plus 1000 in four digits: command
                // 30 waits for a frame starting "1030;".
                var answer = SendVertXCommand(Secure.Interop.VertXApi.Format(code, body), (1000 + code).ToString("d4", CultureInfo.InvariantCulture) + ";");
                // Skips the 10-character "CCCC;LLLL;" header, so fields[0] is the result code; a
                // shorter answer leaves one empty field and fails the check.
                var fields = answer?.Substring(Math.Min(10, answer.Length)).Split(';');
                return fields != null && fields[0] == "0" ? fields : null;
            }

            public void RebootUnit() => Call(96, string.Empty);

            public void DeleteFile(string remotePath) => Call(29, remotePath + ";");

            public bool UploadFile(string remotePath, string localPath)
            {
                // The file is opened before any frame is sent, so a missing local file throws
                // without touching the unit.
                using (var content = File.OpenRead(localPath))
                    return UploadFileStream(remotePath, content);
            }

            public Task<bool> UploadFileAsync(string remotePath, string localPath, CancellationToken token)
                => Task.Run(() => UploadFile(remotePath, localPath), token);

            public bool UploadFileStream(string remotePath, Stream content)
            {
                var piece = new byte[FilePiece];
                long offset = 0;
                do
                {
                    // Offsets advance by the bytes actually read. A 7000-byte stream goes out at
                    // offsets 0, 3000 and 6000 with 3000, 3000 and 1000 bytes, reading from the
                    // stream's current position.
                    int read = content.Read(piece, 0, piece.Length);
                    // Any failed piece stops the upload and returns false; pieces already written
                    // stay on the unit.
                    if (Call(30, $"{remotePath};{offset};{Convert.ToBase64String(piece, 0, read)};") == null)
                        return false;
                    offset += read;
                    // The empty piece is sent before this check, so every upload ends with a
                    // zero-length write at the final offset. An empty stream sends only that
                    // write, at offset 0.
                    if (read == 0)
                        break;
                } while (true);
                return true;
            }

            public bool DownloadFile(string remotePath, string localPath)
            {
                // The whole file is held in memory, and its length so far is the next offset to
                // request.
                var bytes = new List<byte>();
                while (true)
                {
                    var fields = Call(33, $"{remotePath};{bytes.Count};");
                    // A failed or timed-out piece returns false before anything is written
                    // locally.
                    if (fields == null || fields.Length < 2)
                        return false;
                    if (fields[1].Length == 0)
                        break;
                    bytes.AddRange(Convert.FromBase64String(fields[1]));
                }
                // Overwrites any existing local file.
                File.WriteAllBytes(localPath, bytes.ToArray());
                return true;
            }

            public Task<bool> DownloadFileAsync(string remotePath, string localPath, CancellationToken token)
                => Task.Run(() => DownloadFile(remotePath, localPath), token);

            /// <summary>
            /// Runs on the reader thread until the stream ends or a read, decrypt or handler
            /// throws. Either way it disconnects, which also releases a waiting command.
            /// </summary>
            private void ReadLoop()
            {
                try
                {
                    string message;
                    while ((message = ReadFrame()) != null)
                    {
                        m_lastSeen = DateTime.UtcNow;
                        Dispatch(message);
                    }
                    Disconnect("The unit closed the connection");
                }
                catch (Exception exception)
                {
                    Disconnect(exception.Message);
                }
            }

            /// <summary>
            /// Called on the reader thread for every frame, so handlers of the events raised here
            /// run there too.
            /// </summary>
            private void Dispatch(string message)
            {
                Trace("<< " + message);
                // Messages shorter than four characters are compared whole and fall through to the
                // pending check.
                string code = message.Length >= 4 ? message.Substring(0, 4) : message;
                switch (code)
                {
                    // An exception thrown by an alarm handler escapes to ReadLoop and closes the
                    // channel before the acknowledgement.
                    case "1060":
                        RaiseAlarm(message);
                        Acknowledge("0067;0010;");
                        return;
                    case "1061":
                        Acknowledge("0067;0010;");
                        return;
                    case "1065":
                        // Bundled alarms follow the 10-character header and are separated by '^';
                        // empty pieces are skipped, and one frame acknowledges them all.
                        foreach (var alarm in message.Substring(10).Split(new[] { '^' }, StringSplitOptions.RemoveEmptyEntries))
                            RaiseAlarm(alarm);
                        Acknowledge("0067;0010;");
                        return;
                    case "1073":
                        // The only acknowledgement with a body; it is 12 characters long, matching
                        // its length field.
                        Acknowledge("0073;0012;0;");
                        return;
                    case "1069":
                        Acknowledge("0069;0010;");
                        return;
                    case "1080":
                        Acknowledge("0080;0010;");
                        return;
                }
                // Read once into a local, so the command thread clearing m_pending cannot change
                // it between the check and the completion.
                var pending = m_pending;
                if (pending != null && message.StartsWith(pending.Item1))
                    pending.Item2.TrySetResult(message);
            }

            private void RaiseAlarm(string alarm)
                => OnAlarm?.Invoke(this, new Alarm(alarm.StartsWith("1060;") ? alarm.Substring(5) : alarm, TimeSpan.Zero));

            /// <summary>
            /// Runs fire-and-forget on the reader thread: a failed acknowledgement is only traced
            /// and never closes the channel.
            /// </summary>
            private void Acknowledge(string message) => SendAsync(message).ContinueWith(t => Trace("Acknowledge failed: " + t.Exception?.GetBaseException().Message), TaskContinuationOptions.OnlyOnFaulted);

            private async Task SendAsync(string message)
            {
                Trace(">> " + message);
                var bytes = Encoding.ASCII.GetBytes(message);
                // Encryption happens before the write lock is taken, so only the finished frame is
                // serialised.
                Write(m_encryptedFrames ? await m_parameters.Crypto.Encrypt(bytes).ConfigureAwait(false) : bytes);
            }

            private void Write(byte[] bytes)
            {
                lock (m_writeLock)
                {
                    m_stream.Write(bytes, 0, bytes.Length);
                    m_stream.Flush();
                }
            }

            /// <summary>
            /// Encrypted frames start with five plain bytes, four length digits and ';', and the
            /// length counts those five: "0021;" is followed by 16 cipher bytes. A bad or too-small
            /// length ends the read loop as if the stream had closed.
            /// </summary>
            private string ReadFrame()
            {
                if (!m_encryptedFrames)
                    return ReadPlainFrame();
                var header = ReadExactly(5);
                if (header == null || !int.TryParse(Encoding.ASCII.GetString(header, 0, 4), out int length) || length <= 5)
                    return null;
                var cipher = ReadExactly(length - 5);
                return cipher == null ? null : Encoding.ASCII.GetString(m_parameters.Crypto.Decrypt(cipher).Result);
            }

            /// <summary>
            /// Reads "CCCC;LLLL" first, takes the length from characters 5 to 8, then reads the
            /// rest: for "0045;0010;" that is one more byte. The returned text keeps the header.
            /// </summary>
            private string ReadPlainFrame()
            {
                var header = ReadExactly(9);
                if (header == null || !int.TryParse(Encoding.ASCII.GetString(header, 5, 4), out int length) || length < 9)
                    return null;
                var rest = ReadExactly(length - 9);
                return rest == null ? null : Encoding.ASCII.GetString(header.Concat(rest).ToArray());
            }

            /// <summary>
            /// Returns null when the stream ends before count bytes arrive, which callers treat as
            /// a closed connection.
            /// </summary>
            private byte[] ReadExactly(int count)
            {
                var buffer = new byte[count];
                for (int read = 0; read < count;)
                {
                    int n = m_stream.Read(buffer, read, count - read);
                    if (n <= 0)
                        return null;
                    read += n;
                }
                return buffer;
            }

            private void Trace(string line) => OnTrace?.Invoke(this, new TraceEvent($"[{m_parameters.Address}:{m_parameters.Port}] {line}"));

            /// <summary>
            /// Reached from the reader thread or the watchdog timer, and only the first caller
            /// tears down. Completing the pending answer with null wakes a waiting command at once.
            /// </summary>
            private void Disconnect(string reason)
            {
                if (Interlocked.Exchange(ref m_disconnected, 1) != 0)
                    return;
                m_watchDog?.Dispose();
                m_tcp?.Close();
                m_pending?.Item2.TrySetResult(null);
                Trace("Disconnected: " + reason);
                OnDisconnected?.Invoke(this, reason);
            }

            /// <summary>
            /// Shares the flag with Disconnect, so after either has run the other does nothing;
            /// this path raises no OnDisconnected and writes no trace.
            /// </summary>
            public void Dispose()
            {
                if (Interlocked.Exchange(ref m_disconnected, 1) != 0)
                    return;
                m_watchDog?.Dispose();
                m_stream?.Dispose();
                m_tcp?.Close();
                m_pending?.Item2.TrySetResult(null);
            }
        }
    }
}
