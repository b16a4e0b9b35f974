// A PTZ command sent through a PTZ protocol.
using System;
using System.Collections.Generic;

namespace Lantedor.VideoSurveillance.Interfaces.Ptz
{
    public interface IPtzCommand
    {
    }
}
