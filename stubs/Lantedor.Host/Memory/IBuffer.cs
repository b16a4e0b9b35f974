// Stand-in for the host platform's memory library: a byte buffer lent by an ISharedBufferPool.
using System;

namespace Lantedor.Memory
{
    public interface IBuffer : IDisposable
    {
        /// <summary>The bytes; the array may be longer than Size.</summary>
        byte[] Data { get; }

        /// <summary>The number of bytes asked for.</summary>
        int Size { get; }
    }
}
