// Stand-in for the host media stack's report of the transformation applied to an image (Lantedor.Media.Events.ImageTransformationInfoEventArgs).
using System;

namespace Lantedor.Media.Events
{
    public class ImageTransformationInfoEventArgs : EventArgs
    {
    }
}
