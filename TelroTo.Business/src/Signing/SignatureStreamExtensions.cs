/*
 * Appends and reads back a signature trailer at the end of a stream: the signature bytes, then
 * their length as a four-byte integer, then a four-byte ASCII format tag. WriteSignature writes at
 * the stream's current position, so callers must first position the stream at its end.
 * ReadSignature works backwards from the stream's end, reading the tag, then the length, then the
 * signature, and throws InvalidDataException when any part is missing or invalid.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using TelroTo.Business.Helpers;
using TelroTo.Business.Extensions;
using Signature = TelroTo.Business.Signing.Signature;

namespace TelroTo.Business.Signing
{
    public static class SignatureStreamExtensions
    {
        /// <summary>
        /// Fixed tag and length sizes, so the trailer is always 8 bytes plus the signature length.
        /// </summary>
        private const Int32 SignatureFormatSize = 4;
        private const Int32 SignatureLengthSize = 4;

        public static async Task WriteSignature(this Stream outputStream, Signature signature)
        {
            if (signature == null) { throw new ArgumentNullException(nameof(signature)); }

            // BitConverter uses the machine's byte order, so the writer and the reader must run on
            // platforms with the same endianness.
            var lengthBytes = BitConverter.GetBytes(signature.Data.Length);
            if (lengthBytes.Length != SignatureLengthSize)
            {
                throw new InvalidDataException($"Signature length should be {SignatureLengthSize} Bytes");
            }

            // The format's SerializedValueAttribute text becomes the tag, and it must encode to
            // exactly four ASCII bytes or nothing is written.
            var serializedAttribute = signature.Format.GetAttributeOfType<SerializedValueAttribute>();
            if (serializedAttribute?.Value == null) { throw new InvalidDataException("Signature format should not be null."); }

            var formatBytes = System.Text.Encoding.ASCII.GetBytes(serializedAttribute.Value);

            if (formatBytes.Length != SignatureFormatSize)
            {
                throw new InvalidDataException($"Signature format should be {SignatureFormatSize} Bytes");
            }

            // The write order matters: ReadSignature expects the tag last and the length just
            // before it.
            await outputStream.WriteAsync(signature.Data, 0, signature.Data.Length);
            await outputStream.WriteAsync(lengthBytes, 0, lengthBytes.Length);
            await outputStream.WriteAsync(formatBytes, 0, formatBytes.Length);
        }

        public static async Task<Signature> ReadSignature(this Stream stream)
        {
            var offset = 0;
            stream.Seek(offset, SeekOrigin.End);
            var formatBytes = new Byte[SignatureFormatSize];
            offset -= formatBytes.Length;

            Int32 bytesRead;

            try
            {
                // Offset -4 from the end is the format tag; a stream shorter than 4 bytes makes
                // the seek fail, which is reported as InvalidDataException.
                stream.Seek(offset, SeekOrigin.End);
                bytesRead = await stream.ReadAsync(formatBytes, 0, formatBytes.Length);
            }
            catch (Exception e)
            {
                throw new InvalidDataException("Unable to read signature format", e);
            }

            if (bytesRead < formatBytes.Length) { throw new InvalidDataException("Unable to read signature format"); }

            var formatString = System.Text.Encoding.ASCII.GetString(formatBytes);
            // An unknown tag maps to None and is rejected, so unsigned files fail here.
            var format = (SigningFormat)EnumHelper.MapEnumFromAttributeValue<SerializedValueAttribute>(typeof(SigningFormat), formatString);
            if (format == SigningFormat.None) { throw new InvalidDataException("Invalid signature format"); }

            var lengthBytes = new Byte[SignatureLengthSize];
            // The length field sits 8 bytes from the end.
            offset -= lengthBytes.Length;

            try
            {
                stream.Seek(offset, SeekOrigin.End);
                bytesRead = await stream.ReadAsync(lengthBytes, 0, lengthBytes.Length);
            }
            catch (Exception e)
            {
                throw new InvalidDataException("Unable to read signature length", e);
            }

            if (bytesRead < lengthBytes.Length) { throw new InvalidDataException("Unable to read signature length"); }

            var length = BitConverter.ToInt32(lengthBytes, 0);

            // A zero or negative length is rejected before the buffer is allocated; a length
            // larger than the stream makes the seek below fail.
            if (length <= 0) { throw new InvalidDataException("Invalid signature length"); }

            var signatureBytes = new Byte[length];
            // Example: a 256-byte signature starts 264 bytes from the end, and after the read the
            // stream is positioned 8 bytes from the end, just past the signature.
            offset -= signatureBytes.Length;

            try
            {
                stream.Seek(offset, SeekOrigin.End);
                bytesRead = await stream.ReadAsync(signatureBytes, 0, signatureBytes.Length);
            }
            catch (Exception e)
            {
                throw new InvalidDataException("Unable to read signature", e);
            }

            if (bytesRead < signatureBytes.Length) { throw new InvalidDataException("Unable to read signature"); }

            return new Signature
            {
                Format = format,
                Data = signatureBytes
            };
        }
    }
}
