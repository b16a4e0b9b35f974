using System;

namespace Lantedor.Media.Common
{
    /// <summary>
    /// Interface for scaling and transforming pixel formats in software.
    /// </summary>
    public interface ISoftwareFormatConverter
        : IDisposable
    {
        /// <summary>
        /// Perform software-based scaling.
        /// </summary>
        /// <param name="source">The source buffer.</param>
        /// <param name="destination">The destination buffer.</param>
        /// <param name="parameters">The structure containing parameters for the scaling operation.</param>
        /// <returns>The number of scaled frames if the conversion succeeded, 0 otherwise.</returns>
        int Scale(byte[] source, byte[] destination, FrameFormatConversionParameters parameters);
    }
}
