// One host connection on the unit's host-command channel (TCP, or TLS when the stream given is an SslStream).
// The host asks to connect with "0045;0010;"; the unit greets with 1042 (plain) or 1043 (encrypted: the session key is
// made from the greeting's text and the unit's shared seed) carrying its MAC, name, id, board and firmware; the host
// acknowledges with 0070, then sends commands, each answered by Unit.Answer. Plain frames are "CCCC;LLLL;…" with the
// whole length at offset 5; encrypted frames are the whole length in four digits, ';', then the cipher text.
// A frame that does not decrypt with the session key (a host with another seed) ends the session.
using System;
using System.IO;
using System.Text;
using System.Threading;

namespace VertXUnit
{
    internal sealed class CommandSession
    {
        private readonly Unit m_unit;
        private readonly Stream m_stream;
        private readonly bool m_encrypted;
        private readonly object m_writeLock = new object();
        private byte[] m_key;

        public CommandSession(Unit unit, Stream stream, bool encrypted)
        {
            m_unit = unit;
            m_stream = stream;
            m_encrypted = encrypted;
        }

        public void Run()
        {
            Timer hereIAm = null;
            try
            {
                var request = ReadPlainFrame();
                if (request == null || !request.StartsWith("0045"))
                    return;
                var greeting = Unit.Format(m_encrypted ? 1043 : 1042, string.Join(";", m_unit.Configuration.MacAddress, m_unit.Configuration.Name,
                    m_unit.Configuration.Ident, m_unit.Configuration.BoardType, m_unit.Firmware) + ";");
                Write(Encoding.ASCII.GetBytes(greeting));
                if (m_encrypted)
                    m_key = VertXCipher.Key(greeting, m_unit.Configuration.SharedSeed);
                var acknowledgement = ReadFrame();
                if (acknowledgement == null || !acknowledgement.StartsWith("0070"))
                    return;
                m_unit.Trace("Host session opened" + (m_encrypted ? " (encrypted)" : string.Empty));
                m_unit.Attach(this);
                if (m_unit.Configuration.HereIAmSeconds > 0)
                {
                    var period = TimeSpan.FromSeconds(m_unit.Configuration.HereIAmSeconds);
                    hereIAm = new Timer(_ => Send(Unit.Format(1080, string.Empty)), null, period, period);
                }
                string message;
                while ((message = ReadFrame()) != null)
                {
                    m_unit.Trace("<< " + message);
                    if (message.StartsWith("9990"))
                        break;
                    var reply = m_unit.Answer(message);
                    if (reply != null)
                        Send(reply);
                }
            }
            catch (Exception e) when (e is IOException || e is InvalidOperationException || e is ObjectDisposedException)
            {
                m_unit.Trace("Host session ended: " + e.Message);
            }
            finally
            {
                hereIAm?.Dispose();
                m_unit.Detach(this);
                m_stream.Dispose();
            }
        }

        /// <summary>Ends the session, as the unit's restart does.</summary>
        public void End() => m_stream.Dispose();

        public void Send(string message)
        {
            m_unit.Trace(">> " + message);
            try
            {
                Write(m_key == null ? Encoding.ASCII.GetBytes(message) : VertXCipher.EncryptFrame(message, m_key));
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
                m_unit.Trace("Send failed: " + e.Message);
            }
        }

        private void Write(byte[] bytes)
        {
            lock (m_writeLock)
            {
                m_stream.Write(bytes, 0, bytes.Length);
                m_stream.Flush();
            }
        }

        private string ReadFrame()
        {
            if (m_key == null)
                return ReadPlainFrame();
            var header = ReadExactly(5);
            if (header == null || !int.TryParse(Encoding.ASCII.GetString(header, 0, 4), out int length) || length <= 5)
                return null;
            var cipher = ReadExactly(length - 5);
            return cipher == null ? null : VertXCipher.Decrypt(cipher, m_key);
        }

        private string ReadPlainFrame()
        {
            var header = ReadExactly(9);
            if (header == null || !int.TryParse(Encoding.ASCII.GetString(header, 5, 4), out int length) || length < 9)
                return null;
            var rest = ReadExactly(length - 9);
            return rest == null ? null : Encoding.ASCII.GetString(header) + Encoding.ASCII.GetString(rest);
        }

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
    }
}
