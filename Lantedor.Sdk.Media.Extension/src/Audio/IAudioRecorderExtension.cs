namespace Lantedor.Sdk.Media.Extension.Audio
{
    /// <summary>
    /// An audio extension able to record audio streams.
    /// </summary>
    public interface IAudioRecorderExtension : IMediaExtension
    {
        /// <summary>
        /// This method is called when the recorder is ready to receive a stream to record.
        /// </summary>
        void StartRecordingAudio();

        /// <summary>
        /// This method is called by the recorder when the player will be discontinued.
        /// </summary>
        void StopRecordingAudio();
    }
}
