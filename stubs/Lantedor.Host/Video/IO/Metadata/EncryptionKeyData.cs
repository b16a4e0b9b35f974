// Stand-in for the host platform's video metadata: one encryption key with its id, in a binary form.
using System;
using System.IO;

namespace Lantedor.Video.IO.Metadata
{
    public class EncryptionKeyData
    {
        public EncryptionKeyData(Guid keyId, byte[] key)
        {
            KeyId = keyId;
            Key = key ?? throw new ArgumentNullException(nameof(key));
        }

        public Guid KeyId { get; }
        public byte[] Key { get; }

        /// <summary>16 bytes of key id, 4 bytes of key length, then the key.</summary>
        public byte[] Serialize()
        {
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                writer.Write(KeyId.ToByteArray());
                writer.Write(Key.Length);
                writer.Write(Key);
                return stream.ToArray();
            }
        }

        public static EncryptionKeyData Read(byte[] data)
        {
            using (var reader = new BinaryReader(new MemoryStream(data)))
            {
                var keyId = new Guid(reader.ReadBytes(16));
                var length = reader.ReadInt32();
                var key = reader.ReadBytes(length);
                if (key.Length != length)
                    throw new InvalidDataException("Truncated encryption key data");
                return new EncryptionKeyData(keyId, key);
            }
        }
    }
}
