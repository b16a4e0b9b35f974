using System;

namespace Lantedor.Sdk.Media.Extension.Audio
{
    /// <summary>
    /// An audio extension able to manage live and playback audio streams.
    /// </summary>
    public interface IAudioPlayerExtension : IMediaExtension
    {
        /// <summary>
        /// This method is called when the player engine is ready to consume an incoming stream to play.
        /// </summary>
        void StartPlayingAudio();

        /// <summary>
        /// This method is called by the player engine is player will be discontinued.
        /// </summary>
        void StopPlayingAudio();

        /// <summary>
        /// Occurs when the player is ready to consume a new incoming stream.
        /// </summary>
        event EventHandler Start;

        /// <summary>
        /// Occurs when the player is about to get discontinued.
        /// </summary>
        event EventHandler Stop;
    }
}
