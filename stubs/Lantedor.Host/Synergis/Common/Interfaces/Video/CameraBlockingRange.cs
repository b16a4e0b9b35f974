// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Video.CameraBlockingRange (not in this tree).
using System;

namespace Lantedor.Synergis.Common.Interfaces.Video
{
    public class CameraBlockingRange
    {
        public DateTime Start { get; set; }

        public DateTime End { get; set; }

        public int BlockLevel { get; set; }
    }
}
