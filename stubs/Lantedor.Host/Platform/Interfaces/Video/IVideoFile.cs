// Stand-in for the host platform's Lantedor.Platform.Interfaces.Video.IVideoFile (not in this tree).
using System;

namespace Lantedor.Platform.Interfaces.Video
{
    public interface IVideoFile
    {
    }
}
