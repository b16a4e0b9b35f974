// Stand-in for the host's Lantedor.LicensePlateManagement.Common.Images.LprImageDataKey (identifies the images of one plate read).
using System;

namespace Lantedor.LicensePlateManagement.Common.Images
{
    public sealed class LprImageDataKey : IEquatable<LprImageDataKey>
    {
        public LprImageDataKey(Guid readId, DateTime timestamp)
        {
            ReadId = readId;
            Timestamp = timestamp;
        }

        public Guid ReadId { get; }

        public DateTime Timestamp { get; }

        public bool Equals(LprImageDataKey other) => other != null && other.ReadId == ReadId && other.Timestamp == Timestamp;

        public override bool Equals(object obj) => Equals(obj as LprImageDataKey);

        public override int GetHashCode() => ReadId.GetHashCode() ^ Timestamp.GetHashCode();

        public override string ToString() => ReadId + "@" + Timestamp.ToString("o");
    }
}
