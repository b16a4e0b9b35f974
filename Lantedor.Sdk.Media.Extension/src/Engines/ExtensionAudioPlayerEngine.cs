using System;
using Lantedor.Media.Audio;
using Lantedor.Media.Rendering.Sinks;
using Lantedor.Sdk.Media.Extension.Audio;
using Lantedor.Sdk.Media.Extension.Contract;

namespace Lantedor.Sdk.Media.Extension.Engines
{
    /// <summary>
    /// The media player's audio engine over an audio player extension.
    /// </summary>
    internal sealed class ExtensionAudioPlayerEngine : ExtensionEngineBase<IAudioPlayerExtension>, IAudioPlayerEngine
    {
        public ExtensionAudioPlayerEngine(IAudioPlayerExtension extension, ExtensionSession session)
            : base(extension, session)
        {
            // The factory hands audio engines out without initializing them: the events are hooked here.
            AttachExtension();
        }

        /// <summary>Raised when the extension starts or stops playing.</summary>
        public event EventHandler Started;

        public event EventHandler Stopped;

        public bool IsPlaying { get; private set; }

        /// <summary>The extension plays the audio itself: nothing goes through a sink.</summary>
        public IMediaSink Sink => null;

        public void Play()
        {
            Extension?.StartPlayingAudio();
        }

        public void Stop()
        {
            Extension?.StopPlayingAudio();
        }

        /// <summary>Already attached when created.</summary>
        public override void InitializeEngine()
        {
        }

        public override void AttachExtension()
        {
            Extension.Start += OnStart;
            Extension.Stop += OnStop;
        }

        public override void DetachExtension()
        {
            Extension.Start -= OnStart;
            Extension.Stop -= OnStop;
        }

        protected override void OnDispose()
        {
            Session?.Unload(Extension);
        }

        private void OnStart(object sender, EventArgs e)
        {
            IsPlaying = true;
            Started?.Invoke(this, EventArgs.Empty);
        }

        private void OnStop(object sender, EventArgs e)
        {
            IsPlaying = false;
            Stopped?.Invoke(this, EventArgs.Empty);
        }
    }
}
