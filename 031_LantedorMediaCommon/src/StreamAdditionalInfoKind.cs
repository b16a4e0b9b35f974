using System.Runtime.Serialization;

namespace Lantedor.Media.Common
{
    /// <summary>
    /// Enumeration of known stream additional information kind values.
    /// </summary>
    [DataContract]
    public enum StreamAdditionalInfoKind
    {
        /// <summary>
        /// The numeric values are explicit because they may be persisted or exchanged, so existing
        /// numbers must not be renumbered.
        /// </summary>
        None = 0,
        Aggregate = 1,
        Sei = 2,
        MotionMap = 3,
        JpegMarker = 4
    }
}
