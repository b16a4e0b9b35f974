/*
 * Wraps a native VertX encryption library: it derives 32-byte keys from a message and a shared
 * seed, encrypts data and gives the result a five-byte ASCII length prefix, decrypts either to a
 * string or to a byte array sized by a length field inside the plaintext, and reads the library
 * version. The key, encrypt and decrypt calls go through the native functions inside one static
 * lock, so these calls from all instances run one at a time. Native results land in 4096-byte
 * buffers, and a non-zero native return code from those calls becomes an exception. The async
 * methods yield and then run the synchronous versions.
 */
namespace Lantedor.AccessControl.Extensions.HID.VertX.Utilities
{
    using Lantedor.ServiceModel.Publishing;
    using Lantedor.AccessControl.Utils;
    using Lantedor.Synergis.Common.Interfaces.AccessManager;
    using System;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Threading.Tasks;

    public class VertXEncryptionService : LantedorService, IVertXEncryption
    {
        /// <summary>
        /// Output capacity passed to the native encrypt and decrypt calls; every result buffer in
        /// this class is allocated with this size.
        /// </summary>
        private const int BufferSize = 4096;
        /// <summary>
        /// Static, so native calls from every instance of the service share one lock.
        /// </summary>
        private static object s_encryptionLock = new object();

        /// <summary>
        /// The bindings with the 2 suffix marshal strings and StringBuilders. The public ones below
        /// bind the same native entry points with byte arrays and raw pointers, for the Secure
        /// methods.
        /// </summary>
        [DllImport("vertx_encryption.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "vertx_encrypt")]
        //int vertx_encrypt(const char* plain_data, unsigned int plain_data_len, char* encrypted_data, unsigned int encrypted_data_size, unsigned int* encrypted_data_len, const unsigned char* encryption_key);
        static extern int vertx_encrypt2(string plain_data, UInt32 plain_data_len, [MarshalAs(UnmanagedType.LPArray)] byte[] encrypted_data, UInt32 encrypted_data_size, ref UInt32 encrypted_data_len, byte[] encryption_key);

        [DllImport("vertx_encryption.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "vertx_decrypt")]
        //int vertx_decrypt(const char* encrypted_data, unsigned int encrypted_data_len, char** plain_data, unsigned int* plain_data_size, const unsigned char* encryption_key);
        static extern int vertx_decrypt2(byte[] encrypted_data, UInt32 encrypted_data_len, [MarshalAs(UnmanagedType.LPStr)] StringBuilder plain_data, UInt32 plain_data_size, ref UInt32 plain_data_len, byte[] encryption_key);

        [DllImport("vertx_encryption.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "vertx_generate_key")]
        //int vertx_generate_key(const char* variable_msg, const char* shared_seed, unsigned char* encryption_key, unsigned int keysize);
        static extern int vertx_generate_key2(string variable_msg, string shared_seed, [MarshalAs(UnmanagedType.LPArray)] byte[] encryption_key, UInt32 keysize);

        [DllImport("vertx_encryption.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "vertx_get_version")]
        //int vertx_get_version(char* version, unsigned int version_size);
        static extern int vertx_get_version2([MarshalAs(UnmanagedType.LPStr)] StringBuilder version, UInt32 version_size);

        /// <summary>
        /// Used by EncryptSecure with a pinned output buffer, so the plain data can be arbitrary
        /// bytes rather than a string.
        /// </summary>
        [DllImport("vertx_encryption.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "vertx_encrypt")]
        //int vertx_encrypt(const char* plain_data, unsigned int plain_data_len, char* encrypted_data, unsigned int encrypted_data_size, unsigned int* encrypted_data_len, const unsigned char* encryption_key);
        public static extern int vertx_encrypt(byte[] plain_data, UInt32 plain_data_len, IntPtr encrypted_data, UInt32 encrypted_data_size, ref UInt32 encrypted_data_len, byte[] encryption_key);

        [DllImport("vertx_encryption.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "vertx_decrypt")]
        //int vertx_decrypt(const char* encrypted_data, unsigned int encrypted_data_len, char** plain_data, unsigned int* plain_data_size, const unsigned char* encryption_key);
        public static extern int vertx_decrypt(byte[] encrypted_data, UInt32 encrypted_data_len, IntPtr plain_data, UInt32 plain_data_size, ref UInt32 plain_data_len, byte[] encryption_key);

        public byte[] GetKey(string variableMessage, string sharedSeed)
        {
            // Keys are always 32 bytes; a non-zero native return code throws.
            var key = new byte[32];
            // The native call fills the key buffer in place, and the buffer's length is passed as
            // the key size.
            lock (s_encryptionLock)
            {
                var errCode = vertx_generate_key2(variableMessage, sharedSeed, key, (uint)key.Length);
                if (errCode != 0)
                {
                    throw new Exception("Vertx Key Generation returned error code: " + errCode);
                }
            }

            return key;
        }

        /// <summary>
        /// Encrypts a non-empty string with a non-empty key and returns the length-prefixed
        /// ciphertext. message.Length, a count of characters, is passed as the plain data length.
        /// </summary>
        public byte[] Encrypt(string message, byte[] key)
        {
            if (key == null || key.Length == 0)
            {
                throw new ArgumentException("Cannot be null or zero length", nameof(key));
            }

            if (string.IsNullOrEmpty(message))
            {
                throw new ArgumentException("Cannot be null or String.Empty", nameof(message));
            }

            // buffer to receive encrypted data
            var encryptedMessage = new byte[BufferSize];

            uint encryptedMessageLength = 0;

            lock (s_encryptionLock)
            {
                // The native call writes into encryptedMessage, with its full length as the
                // capacity, and reports the number of bytes written through
                // encryptedMessageLength.
                var errCode = vertx_encrypt2(message, (uint)message.Length, encryptedMessage, (uint)encryptedMessage.Length, ref encryptedMessageLength, key);
                if (errCode != 0)
                {
                    throw new Exception("Vertx Encryption returned error code: " + errCode);
                }

            }

            // Add Metadata to beginning of Encrypted Data
            // Metadata is the length of the Encrypted Byte Array
            // in ASCII format + a delimiter
            uint metadataLength = encryptedMessageLength + 5;
            // For 37 encrypted bytes, metadataLength is 42 and the prefix is "0042;". The number
            // counts the prefix itself, and the "0000" format pads it to four digits.
            var metadata = Encoding.ASCII.GetBytes(string.Format("{0};", metadataLength.ToString("0000")));

            // Metadata Prefix buffer
            var result = new byte[metadataLength];
            // Only the first five prefix bytes are copied. The ciphertext then goes at offset 5,
            // so the result is filled exactly to metadataLength.
            Array.Copy(metadata, result, 5);

            // '4-digits' + ';' - Metadata added to buffer
            Array.Copy(encryptedMessage, 0, result, 5, encryptedMessageLength);

            // Metadata Prefix + Encrypted data buffer
            return result;
        }

        /// <summary>
        /// Same as Encrypt, but it takes raw bytes, so the length passed is a byte count, and the
        /// native code writes through a pointer into the pinned buffer.
        /// </summary>
        public byte[] EncryptSecure(byte[] rawData, byte[] key)
        {
            if (key == null || key.Length == 0)
            {
                throw new ArgumentException("Cannot be null or zero length", nameof(key));
            }

            if (rawData == null || rawData.Length == 0)
            {
                throw new ArgumentException("Cannot be null or have length 0", nameof(rawData));
            }

            // buffer to receive encrypted data
            var encryptedMessage = new byte[BufferSize];

            uint encryptedMessageLength = 0;
            unsafe
            {
                // fixed pins encryptedMessage so that the address handed to native code stays
                // valid while it writes; the lock is taken inside the pinned block.
                fixed (byte* ptr = encryptedMessage)
                {
                    var pointer = (IntPtr)ptr;
                    lock (s_encryptionLock)
                    {
                        var errCode = vertx_encrypt(rawData, (uint)rawData.Length, pointer, (uint)encryptedMessage.Length,
                            ref encryptedMessageLength, key);
                        if (errCode != 0)
                        {
                            throw new Exception("Vertx Encryption returned error code: " + errCode);
                        }
                    }
                }
            }

            // Add Metadata to beginning of Encrypted Data
            // Metadata is the length of the Encrypted Byte Array
            // in ASCII format + a delimiter
            uint metadataLength = encryptedMessageLength + 5;
            // Same prefix as Encrypt: 100 encrypted bytes give a total of 105 and the prefix
            // "0105;".
            var metadata = Encoding.ASCII.GetBytes(string.Format("{0};", metadataLength.ToString("0000")));

            // Metadata Prefix buffer
            var result = new byte[metadataLength];
            Array.Copy(metadata, result, 5);

            // '4-digits' + ';' - Metadata added to buffer
            Array.Copy(encryptedMessage, 0, result, 5, encryptedMessageLength);

            // Metadata Prefix + Encrypted data buffer
            return result;
        }

        /// <summary>
        /// Decrypts into a StringBuilder of capacity 4096 and returns as much text as the native
        /// call reports.
        /// </summary>
        public string Decrypt(byte[] encryptedMessage, byte[] key)
        {
            if (key == null || key.Length == 0)
            {
                throw new ArgumentException("Cannot be null or zero length", nameof(key));
            }

            if (encryptedMessage == null || encryptedMessage.Length == 0)
            {
                throw new ArgumentException("Cannot be null or String.Empty", nameof(encryptedMessage));
            }

            var plainMessage = new StringBuilder(BufferSize);

            uint plainMessageLength = 0;

            lock (s_encryptionLock)
            {
                var errCode = vertx_decrypt2(encryptedMessage, (uint)encryptedMessage.Length, plainMessage, (uint)plainMessage.Capacity, ref plainMessageLength, key);
                if (errCode != 0)
                {
                    throw new Exception("Vertx Decryption returned error code: " + errCode);
                }
            }
            // Taking the smaller value keeps the substring inside the text the builder actually
            // holds. For example, 20 reported with 18 present yields 18 characters.
            var size = Math.Min(plainMessage.Length, (int) plainMessageLength);

            return plainMessage.ToString(0, size);
        }

        /// <summary>
        /// Decrypts into a pinned 4096-byte buffer and returns a leading part of the plaintext
        /// whose length is read from four ASCII digits inside it.
        /// </summary>
        public byte[] DecryptSecure(byte[] encryptedMessage, byte[] key)
        {
            if (key == null || key.Length == 0)
            {
                throw new ArgumentException("Cannot be null or zero length", nameof(key));
            }

            if (encryptedMessage == null || encryptedMessage.Length == 0)
            {
                throw new ArgumentException("Cannot be null or String.Empty", nameof(encryptedMessage));
            }

            var plainMessage = new byte[BufferSize];

            unsafe
            {
                fixed (byte* ptr = plainMessage)
                {
                    var pointer = (IntPtr)ptr;
                    uint plainMessageLength = 0;
                    // Input longer than 4096 bytes is cut to its first 4096 bytes before the
                    // native call.
                    var encryptedMessageSize = (uint)Math.Min(BufferSize, encryptedMessage.Length);
                    lock (s_encryptionLock)
                    {
                        var errCode = vertx_decrypt(encryptedMessage, encryptedMessageSize, pointer,
                            (uint)plainMessage.Length, ref plainMessageLength, key);
                        if (errCode != 0)
                        {
                            throw new Exception("Vertx Decryption returned error code: " + errCode);
                        }
                    }
                }
            }

            var rawmessage = new byte[4];

            // The length field is read from bytes 5 through 8 of the plaintext; Convert.ToInt32
            // throws if they do not parse as a number.
            Array.Copy(plainMessage, 5, rawmessage, 0, 4);

            var rawlength = Convert.ToInt32(Encoding.ASCII.GetString(rawmessage));
            // Rejects negative values and anything larger than the 4096-byte buffer, so the copy
            // below stays in range.
            if (rawlength < 0 || rawlength > plainMessage.Length)
            {
                throw new Exception("Vertx Decryption returned invalid data length: " + rawlength);
            }

            var encryptedRawData = new byte[rawlength];

            // Copies rawlength bytes from the start of the plaintext. For example, a field of
            // "0123" returns the first 123 bytes.
            Array.Copy(plainMessage, encryptedRawData, rawlength);

            return encryptedRawData;
        }

        /// <summary>
        /// Returns a Version parsed from the native version string, or the default 0.0 when the
        /// native call returns non-zero. The Version constructor throws if the string does not
        /// parse.
        /// </summary>
        public Version GetVersion()
        {
            var version = new Version();

            var strVersion = new StringBuilder(32);

            if (vertx_get_version2(strVersion, (uint)strVersion.Capacity) == 0)
            {
                version = new Version(strVersion.ToString());
            }

            return version;
        }

        public async Task<byte[]> GetKeyAsync(string variableMessage, string sharedSeed)
        {
            // Yielding first hands a Task back to the caller before the synchronous native work
            // runs in the continuation.
            await Task.Yield();
            return this.GetKey(variableMessage, sharedSeed);
        }

        public async Task<byte[]> EncryptAsync(byte[] rawData, byte[] key)
        {
            await Task.Yield();
#pragma warning disable 618
            // Delegates to EncryptSecure, so the result carries the same five-byte length prefix.
            return this.EncryptSecure(rawData, key);
#pragma warning restore 618
        }

        public async Task<byte[]> DecryptAsync(byte[] encryptedMessage, byte[] key)
        {
            await Task.Yield();
#pragma warning disable 618
            // Delegates to DecryptSecure, so the result is cut to the length field embedded in the
            // plaintext.
            return this.DecryptSecure(encryptedMessage, key);
#pragma warning restore 618
        }

        public async Task<Version> GetVersionAsync()
        {
            await Task.Yield();
            // Failure handling stays that of GetVersion: a failed native call yields 0.0 rather
            // than an exception.
            return this.GetVersion();
        }
    }
}
