// Stand-in for the host platform's video metadata: the keys in force from one instant of a stream.
using System;
using System.Collections.Generic;

namespace Lantedor.Video.IO.Metadata
{
    public class EncryptionKeyFrame
    {
        private readonly List<EncryptionKeyData> m_keys = new List<EncryptionKeyData>();

        public DateTime Timestamp { get; set; }

        public IEnumerable<EncryptionKeyData> EncryptionKeys => m_keys;

        public void AddKey(EncryptionKeyData key) => m_keys.Add(key);
    }
}
