// Stand-in for the host platform's Lantedor.VideoSurveillance.Common.DigitalPtzCoordinates (not in this tree).
using System;

namespace Lantedor.VideoSurveillance.Common
{
    public class DigitalPtzCoordinates
    {
    }
}
