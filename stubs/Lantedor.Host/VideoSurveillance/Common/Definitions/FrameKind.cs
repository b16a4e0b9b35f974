// Stand-in for the platform's kinds of frames (Lantedor.VideoSurveillance.Common.Definitions.FrameKind).

namespace Lantedor.VideoSurveillance.Common.Definitions
{
    public enum FrameKind
    {
        Video,
        Audio,
        SdkExtension
    }
}
