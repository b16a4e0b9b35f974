// Stand-in for the host platform's byte buffer of a secret: its bytes are zeroed when it is disposed.
using System;

namespace Lantedor
{
    public sealed class ClearedBytes : IDisposable
    {
        public ClearedBytes(byte[] array)
        {
            Array = array;
        }

        public byte[] Array { get; }

        public void Dispose()
        {
            System.Array.Clear(Array, 0, Array.Length);
        }
    }
}
