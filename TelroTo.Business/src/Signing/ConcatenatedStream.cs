/*
 * Presents a sequence of streams as one forward-only, read-only stream, reading each inner stream
 * to its end before moving to the next; every other Stream member throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace TelroTo.Business.Signing
{
    public class ConcatenatedStream : Stream
    {
        /// <summary>
        /// Pending streams in read order; the head is the stream currently being read.
        /// </summary>
        private readonly Queue<Stream> _streams;

        public ConcatenatedStream(IEnumerable<Stream> streams)
        {
            _streams = new Queue<Stream>(streams);
        }

        public override bool CanRead => true;
        /// <summary>
        /// Returns bytes from the head stream only, so a single call never mixes data from two
        /// streams; when the head reports zero it is dequeued and the call recurses into the next
        /// one, and 0 means every stream is drained. Example: streams of 3 and 5 bytes read with
        /// count 10 give 3, then 5, then 0.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            if (_streams.Count == 0) { return 0; }

            var bytesRead = _streams.Peek().Read(buffer, offset, count);

            if (bytesRead != 0)
            {
                return bytesRead;
            }

            _streams.Dequeue();
            bytesRead += Read(buffer, offset + bytesRead, count - bytesRead);

            return bytesRead;
        }

        public override bool CanSeek => false;
        public override bool CanWrite => false;
        public override void Flush()
        {
            throw new NotSupportedException();
        }
        public override long Length => throw new NotSupportedException();

        public override long Position
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }
        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }
    }
}
