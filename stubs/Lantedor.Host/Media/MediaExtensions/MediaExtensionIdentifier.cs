// Stand-in for the host media stack's identity of one media extension session (Lantedor.Media.MediaExtensions.MediaExtensionIdentifier).
using System;

namespace Lantedor.Media.MediaExtensions
{
    [Serializable]
    public sealed class MediaExtensionIdentifier : IEquatable<MediaExtensionIdentifier>
    {
        /// <summary>A new identity.</summary>
        public MediaExtensionIdentifier()
            : this(Guid.NewGuid())
        {
        }

        public MediaExtensionIdentifier(Guid id)
        {
            Id = id;
        }

        public Guid Id { get; }

        public bool Equals(MediaExtensionIdentifier other) => other != null && other.Id == Id;

        public override bool Equals(object obj) => Equals(obj as MediaExtensionIdentifier);

        public override int GetHashCode() => Id.GetHashCode();

        public override string ToString() => Id.ToString();
    }
}
