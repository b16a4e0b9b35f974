// Stand-in for the host platform's Lantedor.Platform.Interfaces.Video.IContent (not in this tree).
using System;

namespace Lantedor.Platform.Interfaces.Video
{
    public interface IContent
    {
    }
}
