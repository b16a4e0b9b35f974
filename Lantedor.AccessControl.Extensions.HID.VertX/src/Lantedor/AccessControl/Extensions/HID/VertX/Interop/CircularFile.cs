using System;
using System.IO;
using System.Text;

namespace Lantedor.AccessControl.Extensions.HID.VertX.Interop
{
    /// <summary>
    /// Ring of fixed 150-byte slots in one file shared by the whole process, since all state is
    /// static. Slot 0 holds the header: bytes 0-1 are the last read slot and bytes 2-3 the last
    /// write slot, both big-endian, and byte 4 is the empty flag.
    /// </summary>
    public class CircularFile
    {
        /// <summary>
        /// Each record is one length byte followed by ASCII bytes, so the text must stay under 150
        /// characters.
        /// </summary>
        private const int RecordSize = 150;
        private static readonly object CursorLock = new object();
        private static int LineCount;
        private static FileStream m_fileStream;
        private static bool m_isEmpty;
        private static int m_lastRead;
        private static int m_lastWrite;

        /// <summary>
        /// With LineCount 5, write cursor 2 and read cursor 4, the rollover case gives 5 + 2 - 4 =
        /// 3 pending alarms, in slots 5, 1 and 2.
        /// </summary>
        public static int PendingAlarmCount
        {
            get
            {
                lock (CursorLock)
                {
                    // Value has never been written on file
                    if (m_lastWrite == 0)
                        return 0;
                    // Read cursor is positioned on last record: untouched, unmodified or full
                    if (m_lastWrite == m_lastRead)
                    {
                        // Unmodified file
                        if (m_isEmpty) return 0;
                        // File is full
                        return LineCount;
                    }
                    // Read cursor is positioned before the write cursor
                    if (m_lastWrite > m_lastRead)
                        return m_lastWrite - m_lastRead;
                    // Write cursor has rolled back to the beginning of the file
                    return (LineCount + m_lastWrite - m_lastRead);
                }
            }
        }

        private static bool IsEmpty
        {
            set
            {
                m_isEmpty = value;
                m_fileStream.Seek(4, SeekOrigin.Begin);
                m_fileStream.WriteByte((byte) (value ? 1 : 0));
            }
        }

        private static int LastRead
        {
            get
            {
                m_fileStream.Seek(0, SeekOrigin.Begin);
                // Cursors are stored in two bytes, so values above 65535 do not round-trip.
                return m_fileStream.ReadByte()*256 + m_fileStream.ReadByte();
            }
            set
            {
                m_fileStream.Seek(0, SeekOrigin.Begin);
                m_fileStream.WriteByte((byte) (value/256));
                m_fileStream.WriteByte((byte) (value%256));
            }
        }


        private static int LastWrite
        {
            get
            {
                m_fileStream.Seek(2, SeekOrigin.Begin);
                return m_fileStream.ReadByte()*256 + m_fileStream.ReadByte();
            }
            set
            {
                m_fileStream.Seek(2, SeekOrigin.Begin);
                m_fileStream.WriteByte((byte) (value/256));
                m_fileStream.WriteByte((byte) (value%256));
            }
        }


        public static void Dispose()
        {
            m_fileStream.Flush();
            m_fileStream.Close();
        }

        /// <summary>
        ///     Setup the circular file manipulation, if the file does not exists it's initialized
        ///     otherwise the cursors (read and write) are retrieved from the file.
        /// </summary>
        public static bool Initialize(string fileName, int lineCount)
        {
            LineCount = lineCount;
            var result = false;
            try
            {
                // A new file gets zeroed cursors and the empty flag. An existing file keeps its
                // stored cursors.
                if (!File.Exists(fileName))
                {
                    m_fileStream = File.Create(fileName);
                    LastRead = 0;
                    LastWrite = 0;
                    IsEmpty = true;
                }
                else
                    m_fileStream = File.Open(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.Read);
                m_lastWrite = LastWrite;
                m_lastRead = LastRead;
                // In memory the ring takes its empty flag from byte 4, so equal cursors count as
                // no pending alarms only when the file is flagged empty.
                m_fileStream.Seek(4, SeekOrigin.Begin);
                m_isEmpty = m_fileStream.ReadByte() == 1;
                result = true;
            }
            catch (Exception)
            {
            }
            // Any exception while creating or opening the file is swallowed, so false is the only
            // failure signal.
            return result;
        }

        public static string RemoveAlarm()
        {
            byte[] buffer;
            lock (CursorLock)
            {
                if (PendingAlarmCount == 0) return null;

                // The read cursor names the last slot consumed, so the next record lies in the
                // slot after it.
                Increment(ref m_lastRead);
                LastRead = m_lastRead;
                m_fileStream.Seek(RecordSize*m_lastRead, SeekOrigin.Begin);
                var len = m_fileStream.ReadByte();
                buffer = new byte[len];
                m_fileStream.Read(buffer, 0, len);
                // Cursors meeting after a read means empty, not full, and the flag records which
                // of the two it is.
                if (m_lastWrite == m_lastRead)
                    IsEmpty = m_isEmpty = true;
            }
            return Encoding.ASCII.GetString(buffer);
        }

        public static void Write(string alarm)
        {
            // Overlong alarms are dropped silently. ASCII gives one byte per character, so the
            // length byte is at most 149.
            if (alarm.Length >= RecordSize)
                return;
            lock (CursorLock)
            {
                // Detection of full file: read cursor == write cursor
                var wasFull = m_lastWrite == m_lastRead;
                Increment(ref m_lastWrite);
                LastWrite = m_lastWrite;
                m_fileStream.Seek(m_lastWrite*RecordSize, SeekOrigin.Begin);
                var buffer = Encoding.ASCII.GetBytes(alarm);
                m_fileStream.WriteByte((byte) buffer.Length);
                m_fileStream.Write(buffer, 0, buffer.Length);
                // Equal cursors with data present mean the ring was full and this write overwrote
                // the oldest unread record. Advancing the read cursor drops that record.
                if (wasFull && !m_isEmpty)
                {
                    Increment(ref m_lastRead);
                    LastRead = m_lastRead;
                }
                IsEmpty = m_isEmpty = false;
            }
        }

        private static void Increment(ref int value)
        {
            // With LineCount 3 the cursor runs 1, 2, 3, 1. Zero is skipped because slot 0 holds
            // the header.
            value = (value + 1)%(LineCount + 1);
            // Make sure value is never 0
            if (value == 0)
                value++;
        }
    }
}
