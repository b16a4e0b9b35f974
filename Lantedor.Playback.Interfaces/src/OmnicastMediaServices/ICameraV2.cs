using Lantedor.Playback.Interfaces.CloudArchives;

namespace Lantedor.Playback.Interfaces.OmnicastMediaServices
{
    public enum CameraRecordingStateV2
    {
        /// <summary>
        /// The stream hasn't recorded yet
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// The stream is currently recording
        /// </summary>
        Recording = 1,
        /// <summary>
        /// The stream has recorded before but is currently not recording
        /// </summary>
        NotRecording = 2,
        /// <summary>
        /// There is an error with the stream.
        /// </summary>
        Error = 3,
    }

    /// <summary>
    /// Online state is kept separate from recording state. Both use 0 for Unknown, the default of
    /// an unset value.
    /// </summary>
    public enum CameraOnlineStateV2
    {
        Unknown = 0,
        Online = 1,
        Offline = 2,
        Error = 3,
    }
}
