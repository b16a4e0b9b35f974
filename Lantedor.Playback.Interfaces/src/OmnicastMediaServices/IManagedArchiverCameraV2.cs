using Lantedor.Playback.Interfaces.CloudArchives;

namespace Lantedor.Playback.Interfaces.OmnicastMediaServices
{
    /// <summary>A camera as the managed archiver reports it.</summary>
    public interface IManagedArchiverCameraV2
    {
        GuidId<ManagedArchiverCameraId> Id { get; }
        string Name { get; }
        CameraRecordingStateV2 RecordingState { get; }
        CameraOnlineStateV2 OnlineState { get; }
    }
}
