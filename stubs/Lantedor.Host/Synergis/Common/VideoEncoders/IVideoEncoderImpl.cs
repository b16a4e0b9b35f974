// Stand-in for the host platform's video encoder implementation (Lantedor.Synergis.Common.VideoEncoders.IVideoEncoderImpl),
// whose RecordingStateChanged callback 044's RecordingStateChangedEventArgs serves.
namespace Lantedor.Synergis.Common.VideoEncoders
{
    public interface IVideoEncoderImpl
    {
    }
}
