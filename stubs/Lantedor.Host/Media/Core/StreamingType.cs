// Stand-in for the host media stack's media types (Lantedor.Media.Core.StreamingType): ids of this stand-in's own, not the platform's, and their families.
using System;

namespace Lantedor.Media.Core
{
    public static class StreamingType
    {
        public static readonly Guid Video = new Guid("5ab0c5a4-6b09-4e8c-9d1a-3f8f0d8e0001");
        public static readonly Guid AudioIn = new Guid("5ab0c5a4-6b09-4e8c-9d1a-3f8f0d8e0002");
        public static readonly Guid AudioOut = new Guid("5ab0c5a4-6b09-4e8c-9d1a-3f8f0d8e0003");

        public static bool IsVideo(Guid mediaType) => mediaType == Video;

        public static bool IsAudio(Guid mediaType) => mediaType == AudioIn || mediaType == AudioOut;
    }
}
