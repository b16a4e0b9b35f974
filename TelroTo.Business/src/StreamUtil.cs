/*
 * Fills the first bytesToRead bytes of a buffer from a stream, looping because a single Read may
 * return fewer bytes than requested.
 */
using System;
using System.IO;

public static class StreamUtil
{
    public static void ReadExactly(Stream input, byte[] buffer, int bytesToRead)
    {
        int bytesRead = 0;
        while (bytesRead < bytesToRead)
        {
            int chunk = input.Read(buffer, bytesRead, bytesToRead - bytesRead);
            // A zero-byte read means end of stream, so it throws rather than looping forever.
            if (chunk == 0)
            {
                throw new EndOfStreamException(String.Format("End of stream reached with {0} byte{1} left to read.", bytesToRead - bytesRead, bytesToRead - bytesRead != 1 ? "s" : ""));
            }
            bytesRead += chunk;
        }
    }
}
