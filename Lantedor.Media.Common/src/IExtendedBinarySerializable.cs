using System;

namespace Lantedor.Media.Common
{
    /// <summary>
    /// Provides an interface which define methods for serializing an object to or from an array of bytes.
    /// </summary>
    public interface IExtendedBinarySerializable
    {
        /// <summary>
        /// Writes at most maxLength bytes and reports, through extendedSize, how many extra bytes
        /// SerializeExtendedBufferTo needs.
        /// </summary>
        int SerializeTo(IntPtr buffer, int maxLength, out int extendedSize);
        /// <summary>
        /// Callers size this buffer from the extendedSize returned by SerializeTo.
        /// </summary>
        void SerializeExtendedBufferTo(IntPtr extendedBuffer, int extendedBufferLength);
    }
}
