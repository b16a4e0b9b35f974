// Stand-in for the host platform's use of a video stream (which stream of a camera serves what).
namespace Lantedor.VideoSurveillance.Common.Enumerations
{
    public enum StreamUsage
    {
        Live,
        Recording,
        LowQuality,
        HighQuality,
    }
}
