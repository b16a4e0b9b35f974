/*
 * Implements the SDK's audio player extension without producing any sound. StartPlayingAudio and
 * StopPlayingAudio only flip IsPlaying and then raise the matching event. The host supplies
 * FriendlyName and HostingContext, but nothing in this class reads them, and InitializeExtension
 * and Dispose do nothing.
 */
using System;
using Lantedor.Sdk.Media.Extension.Audio;
using Lantedor.Sdk.Media.Extension.Contract;

namespace SampleMediaExtension
{
    /// <summary>An audio player that reports starting and stopping (it plays nothing).</summary>
    public sealed class SampleAudioPlayer : IAudioPlayerExtension
    {
        public string FriendlyName { get; set; }

        public IHostingContext HostingContext { get; set; }

        public event EventHandler Start;

        public event EventHandler Stop;

        public bool IsPlaying { get; private set; }

        public void InitializeExtension()
        {
        }

        public void StartPlayingAudio()
        {
            // The flag is set before the event is raised, so a Start handler that reads IsPlaying
            // already sees true. The null-conditional call means it is fine to have no
            // subscribers, and calling this twice raises Start twice.
            IsPlaying = true;
            Start?.Invoke(this, EventArgs.Empty);
        }

        public void StopPlayingAudio()
        {
            IsPlaying = false;
            Stop?.Invoke(this, EventArgs.Empty);
        }

        public void Dispose()
        {
        }
    }
}
