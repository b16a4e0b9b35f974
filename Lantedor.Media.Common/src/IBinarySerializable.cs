using System;

namespace Lantedor.Media.Common
{
    /// <summary>
    /// Provides an interface which define methods for serializing an object to or from an array of bytes.
    /// </summary>
    public interface IBinarySerializable
    {
        /// <summary>
        /// Serializes the contents of this instance into a destination buffer.
        /// </summary>
        /// <param name="buffer">The destination buffer.</param>
        /// <param name="maxLength">Maximum length of the buffer.</param>
        /// <returns>The number of bytes serialized.</returns>
        int SerializeTo(IntPtr buffer, int maxLength);
    }
}
