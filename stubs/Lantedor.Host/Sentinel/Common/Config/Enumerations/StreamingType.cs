// Stand-in for the host platform's streaming types, named by Guid: the media types (video, audio in and out, and their
// families) and the kinds of video streams a unit offers. The Guids are this stand-in's own, not the platform's.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Lantedor.Sentinel.Common.Config.Enumerations
{
    public static class StreamingType
    {
        public static readonly Guid Video = new Guid("5ab0c5a4-6b09-4e8c-9d1a-3f8f0d8e0001");
        public static readonly Guid AudioIn = new Guid("5ab0c5a4-6b09-4e8c-9d1a-3f8f0d8e0002");
        public static readonly Guid AudioOut = new Guid("5ab0c5a4-6b09-4e8c-9d1a-3f8f0d8e0003");

        public static bool IsVideo(Guid mediaType) => mediaType == Video;

        public static bool IsAudio(Guid mediaType) => mediaType == AudioIn || mediaType == AudioOut;

        public static readonly Guid Live = new Guid("831da48a-1d46-557d-9b96-c02e7fa6d6f3");
        public static readonly Guid Archiving = new Guid("f487ced0-d37f-5a4f-991a-fa9824e63528");
        public static readonly Guid Export = new Guid("d21fd57a-6153-5917-8626-52e68ffeda51");
        public static readonly Guid HighRes = new Guid("8e4972d2-2029-54dd-bfd8-d26dcb80b967");
        public static readonly Guid LowRes = new Guid("1dec96fb-caf4-5960-9467-d9881aeffd5a");
        public static readonly Guid Remote = new Guid("a3ace14e-4d5b-5872-a740-5fc5b45fa7e2");
        public static readonly Guid EdgePlayback = new Guid("13a085e3-4846-5b7a-82d7-8014b1237583");

        /// <summary>The media types grouped by family: video; audio (in, out).</summary>
        public static ReadOnlyCollection<ReadOnlyCollection<Guid>> AllKnownStreamingTypes { get; } = new List<ReadOnlyCollection<Guid>>
        {
            new List<Guid> { Video }.AsReadOnly(),
            new List<Guid> { AudioIn, AudioOut }.AsReadOnly()
        }.AsReadOnly();

        // The resource ids of the media types' names are this stand-in's own.
        private static readonly Dictionary<Guid, int> s_nameResourceIds = new Dictionary<Guid, int> { { Video, 1 }, { AudioIn, 2 }, { AudioOut, 3 } };

        /// <summary>The resource id of a media type's name; 0 for a type without one.</summary>
        public static int GetStreamingTypeResourceId(Guid streamingType) => s_nameResourceIds.TryGetValue(streamingType, out var id) ? id : 0;
    }
}
