// Stand-in for the host platform's recording state of a video encoder.
namespace Lantedor.Synergis.Common.VideoEncoders
{
    public enum RecordingState
    {
        Off,
        On
    }
}
