// Stand-in for the platform's part of a video shown (digital zoom window) (Lantedor.VideoSurveillance.Common.IViewWindow).

namespace Lantedor.VideoSurveillance.Common
{
    public interface IViewWindow
    {
        int Left { get; }

        int Top { get; }

        int Width { get; }

        int Height { get; }
    }
}
