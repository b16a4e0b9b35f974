// How a CCTV keyboard is connected.
using System;
using System.Collections.Generic;

namespace Lantedor.VideoSurveillance.Interfaces.Cctv
{
    public enum CctvConnectionType {

    }
}
