// Stand-in for the host platform's intrusion-detection enumerations: what an intrusion input watches. The host's
// resource ids and images of each kind are not in this tree (attributes without them).
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.IntrusionDetection.Common.Enumerations
{
    public enum IntrusionInputType
    {
        [Enumeration] None,
        [Enumeration] Unknown,
        [Enumeration] Fire,
        [Enumeration] Door,
        [Enumeration] MotionSensor,
        [Enumeration] Gas,
        [Enumeration] Burglary,
        [Enumeration] Panic,
        [Enumeration] Window,
        [Enumeration] Fence,
        [Enumeration] Virtual,
        [Enumeration] Custom,
        [Enumeration] Extension,
    }
}
