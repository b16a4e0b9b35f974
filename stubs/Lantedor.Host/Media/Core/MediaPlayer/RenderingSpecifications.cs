// Stand-in for the host media stack's rendering settings of a player (Lantedor.Media.Core.MediaPlayer.RenderingSpecifications).

namespace Lantedor.Media.Core.MediaPlayer
{
    public class RenderingSpecifications
    {
        public Compositor Compositor { get; set; }

        public bool StretchVideoToTile { get; set; }
    }
}
