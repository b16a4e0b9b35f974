// Stand-in for the host media stack's stream addresses of a player, per media type and streaming mode (Lantedor.Media.Core.MediaPlayer.StreamCollection).
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Sentinel.Common.Config.Enumerations;

namespace Lantedor.Media.Core.MediaPlayer
{
    public class StreamCollection
    {
        private readonly List<(Guid Type, StreamingMode Mode, string Address)> m_streams = new List<(Guid, StreamingMode, string)>();

        public void Add(Guid mediaType, StreamingMode mode, string address) => m_streams.Add((mediaType, mode, address));

        public IEnumerable<string> Find(Guid mediaType, StreamingMode mode)
            => m_streams.Where(s => s.Type == mediaType && s.Mode == mode).Select(s => s.Address).ToList();
    }
}
