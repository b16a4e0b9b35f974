// Stand-in for the host media stack's configuration of one media player (Lantedor.Media.Core.IMediaPlayerConfiguration).
using Lantedor.Media.Core.MediaPlayer;

namespace Lantedor.Media.Core
{
    public interface IMediaPlayerConfiguration
    {
        MediaContext MediaContext { get; }

        StreamSpecifications StreamSpecifications { get; }

        RenderingSpecifications RenderingSpecifications { get; }

        MediaUsage Usage { get; }
    }
}
