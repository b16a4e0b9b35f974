// Stand-in for the host media stack's stream helpers (Lantedor.Media.Core.Helpers.StreamCollectionExtensions).
using System;
using System.Collections.Generic;
using Lantedor.Media.Core.MediaPlayer;
using Lantedor.Sentinel.Common.Config.Enumerations;

namespace Lantedor.Media.Core.Helpers
{
    public static class StreamCollectionExtensions
    {
        /// <summary>The addresses of the streams of one media type and streaming mode, in the order added.</summary>
        public static IEnumerable<string> Get(this StreamCollection streams, Guid mediaType, StreamingMode mode)
            => streams?.Find(mediaType, mode) ?? new List<string>();
    }
}
