// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Video.VideoState (not in this tree).
using System;

namespace Lantedor.Synergis.Common.Interfaces.Video
{
    public enum VideoState
    {
    }
}
