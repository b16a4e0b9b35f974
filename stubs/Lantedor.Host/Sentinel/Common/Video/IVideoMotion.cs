// Stand-in for the host platform's Lantedor.Sentinel.Common.Video.IVideoMotion (not in this tree).
using System;

namespace Lantedor.Sentinel.Common.Video
{
    public interface IVideoMotion
    {
    }
}
