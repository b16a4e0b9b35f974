// Stand-in for the host media stack's audio player engine (Lantedor.Media.Audio.IAudioPlayerEngine).
using Lantedor.Media.Core;

namespace Lantedor.Media.Audio
{
    public interface IAudioPlayerEngine : IPlayerEngine
    {
        void Play();

        void Stop();
    }
}
