// Stand-in for the host platform's media types: what an audio decoder needs to know.
namespace Lantedor.VideoSurveillance.Common.Media
{
    public interface IAudioDecodingParameters
    {
        int SampleRate { get; }
        int Channels { get; }
        int BitsPerSample { get; }
    }
}
