// Stand-in for the host media stack's audio recorder engine (Lantedor.Media.Audio.IAudioRecorderEngine).
using System;

namespace Lantedor.Media.Audio
{
    public interface IAudioRecorderEngine : IDisposable
    {
        void StartRecording();

        void StopRecording();
    }
}
