// Stand-in for the host media stack's stream settings of a player (Lantedor.Media.Core.MediaPlayer.StreamSpecifications).
using System.Net.NetworkInformation;

namespace Lantedor.Media.Core.MediaPlayer
{
    public class StreamSpecifications
    {
        /// <summary>The network adapter to receive on; null for any.</summary>
        public PhysicalAddress NetworkAdapterBinding { get; set; }

        public StreamCollection Streams { get; } = new StreamCollection();
    }
}
