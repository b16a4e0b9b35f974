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
        [EnumMember]
        None = 0,
        [EnumMember]
        Aggregate = 1,
        [EnumMember]
        Sei = 2,
        [EnumMember]
        MotionMap = 3,
        [EnumMember]
        JpegMarker = 4
    }
}
