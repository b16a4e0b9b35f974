/*
 * Pairs a looked-up Camera with a PlaybackActionErrorCode such as CameraNotFound or Success, so a
 * caller gets an outcome along with the camera.
 */
using Lantedor.Playback.Interfaces.Cloud.SequenceLifecycle;

namespace Lantedor.Playback.Interfaces
{

    public class CameraRetrievalResult
    {
        public Camera Camera { get; }

        public PlaybackActionErrorCode ErrorCode { get; }

        public CameraRetrievalResult(Camera camera, PlaybackActionErrorCode errorCode)
        {
            Camera = camera;
            ErrorCode = errorCode;
        }
    }
}
