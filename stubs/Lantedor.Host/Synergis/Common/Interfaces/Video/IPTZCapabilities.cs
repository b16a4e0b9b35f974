// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Video.IPTZCapabilities (not in this tree).
using System;

namespace Lantedor.Synergis.Common.Interfaces.Video
{
    public interface IPTZCapabilities
    {
    }
}
