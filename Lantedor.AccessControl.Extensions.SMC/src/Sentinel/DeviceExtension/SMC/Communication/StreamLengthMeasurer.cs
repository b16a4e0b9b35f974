/*
 * Measures a body by letting it be written here: each write adds its count to one running total,
 * which both Length and Position report, and no byte is kept. Reading, seeking and resizing throw
 * NotSupportedException.
 */
namespace Lantedor.Sentinel.DeviceExtension.SMC.Communication
{
    using System;
    using System.IO;

    /// <summary>
    ///     A write-only stream that keeps nothing and counts the bytes written to it, so that a body can be
    ///     measured (Content-Length) before it is sent.
    /// </summary>
    internal sealed class StreamLengthMeasurer : Stream
    {
        public override bool CanRead => false;
        public override bool CanSeek => false;
        public override bool CanWrite => true;
        public override long Length => m_length;

        public override long Position
        {
            get => m_length;
            // Position is read-only because writes always append at the end of the total.
            set => throw new NotSupportedException();
        }

        private long m_length;

        public override void Write(byte[] buffer, int offset, int count)
        {
            if (buffer == null)
                throw new ArgumentNullException(nameof(buffer));
            // A write past the buffer, such as offset 4 and count 8 on a 10-byte buffer (12 > 10),
            // throws and leaves the total unchanged.
            if (offset < 0 || count < 0 || offset + count > buffer.Length)
                throw new ArgumentOutOfRangeException(nameof(count));
            m_length += count;
        }

        /// <summary>
        /// Adds one byte to the total with no check on the value.
        /// </summary>
        public override void WriteByte(byte value) => m_length++;

        public override void Flush()
        {
        }

        public override int Read(byte[] buffer, int offset, int count) => throw new NotSupportedException();
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();
    }
}
