// Stand-in for the host platform's Lantedor.VideoSurveillance.Common.PlaybackFilter (not in this tree).
using System;

namespace Lantedor.VideoSurveillance.Common
{
    public enum PlaybackFilter
    {
    }
}
