// Stand-in for the host platform's Lantedor.Sentinel.Common.Video.IAnalogMonitorController (not in this tree).
using System;

namespace Lantedor.Sentinel.Common.Video
{
    public interface IAnalogMonitorController
    {
    }
}
