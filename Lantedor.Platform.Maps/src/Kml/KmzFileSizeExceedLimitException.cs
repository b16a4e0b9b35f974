/*
 * Exception carrying only a message, for an oversized KMZ file.
 */
using System;

namespace Lantedor.Platform.Maps.Kml
{
    public class KmzFileSizeExceedLimitException : Exception
    {
        public KmzFileSizeExceedLimitException(string message) : base(message)
        {
        }
    }
}
