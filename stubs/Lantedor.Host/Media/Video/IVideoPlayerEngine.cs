// Stand-in for the host media stack's video player engine (Lantedor.Media.Video.IVideoPlayerEngine).
using Lantedor.Media.Core;

namespace Lantedor.Media.Video
{
    public interface IVideoPlayerEngine : IPlayerEngine
    {
        void Play();

        void Pause();

        void Stop();
    }
}
