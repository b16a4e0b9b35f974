// Stand-in for the host platform's bookmark of a body-worn camera video span that cannot be played (kept as XML in the
// bookmark's notes).
using System;

namespace Lantedor.VideoSurveillance.Common
{
    public class BwcUnplayableVideoBookmark
    {
        public DateTime StartTimeUtc { get; set; }
        public DateTime EndTimeUtc { get; set; }
        public string Path { get; set; }
    }
}
