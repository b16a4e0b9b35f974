// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Video.IPTZCapabilities (not in this tree).
using System;

namespace Lantedor.Synergis.Common.Interfaces.Video
{
    public interface IPTZCapabilities
    {
        /// <summary>Whether the camera supports the PTZ command.</summary>
        bool IsSupportedCommand(Lantedor.Synergis.Common.Enumerations.PtzCommandType command);
    }
}
