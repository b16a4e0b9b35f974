// Stand-in for the host platform's image ids.
using System;

namespace Lantedor.Sentinel.Resources
{
    public enum Images
    {
        SmallImage = 0,
        LargeImage,
    }
}
