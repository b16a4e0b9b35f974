/*
 * Pairs a camera with a target camera ID, as input to
 * ICameraStreamGroupUpdater.TransferStreamGroupIds.
 */
namespace Lantedor.Playback.Interfaces
{
    public readonly struct StreamGroupIdTransfer
    {
        public Camera UpdatedCamera { get; }

        public GuidId<CameraId> TargetCameraId { get; }

        public StreamGroupIdTransfer(Camera updatedCamera, GuidId<CameraId> targetCameraId)
        {
            UpdatedCamera = updatedCamera;
            TargetCameraId = targetCameraId;
        }
    }
}
