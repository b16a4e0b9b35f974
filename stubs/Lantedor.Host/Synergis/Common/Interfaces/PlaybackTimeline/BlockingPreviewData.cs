// Stand-in for the host platform's blocking entry of a camera's playback timeline (one block/unblock event).
namespace Lantedor.Synergis.Common.Interfaces.PlaybackTimeline
{
    public class BlockingPreviewData
    {
        /// <summary>The event type of the entry (block or unblock).</summary>
        public uint EventType { get; set; }

        /// <summary>The blocking level set by the entry.</summary>
        public int BlockLevel { get; set; }

        /// <summary>The user level the entry applies to.</summary>
        public int UserLevel { get; set; }
    }
}
