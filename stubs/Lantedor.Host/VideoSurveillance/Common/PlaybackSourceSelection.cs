// Stand-in for the host platform's Lantedor.VideoSurveillance.Common.PlaybackSourceSelection (not in this tree).
using System;

namespace Lantedor.VideoSurveillance.Common
{
    public class PlaybackSourceSelection
    {
    }
}
