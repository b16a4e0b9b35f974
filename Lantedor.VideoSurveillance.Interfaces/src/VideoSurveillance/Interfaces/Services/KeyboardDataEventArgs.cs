using System;
using System.Runtime.Serialization;

using Lantedor.Serialization;

namespace Lantedor.VideoSurveillance.Interfaces.Services
{
    /// <summary>
    /// Event arguments class for keyboard data event.
    /// </summary>
    [DataContract]
    [BackwardCompatibilityIgnore(true)]
    public class KeyboardDataEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the data content.
        /// </summary>
        /// <value>
        /// The data.
        /// </value>
        [DataMember]
        public byte[] Data { get; set; }

        /// <summary>
        /// Gets or sets the size of the data buffer.
        /// </summary>
        /// <value>
        /// The size of the data.
        /// </value>
        [DataMember]
        public UInt32 DataSize { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyboardDataEventArgs"/> class.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="dataSize">The data size.</param>
        public KeyboardDataEventArgs(byte[] data, uint dataSize)
        {
            // The buffer is not copied. DataSize is stored apart from the array, so it may be
            // smaller than Data.Length. Readers should use DataSize, not the array length.
            Data = data;
            DataSize = dataSize;
        }
    }
}
