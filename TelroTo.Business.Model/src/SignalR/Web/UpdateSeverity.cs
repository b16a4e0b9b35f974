using System.Runtime.Serialization;

namespace TelroTo.Business.Model.SignalR.Web
{
    /// <summary>
    /// Severity that the update introduces.
    /// </summary>
    [DataContract]
    public enum UpdateSeverity
    {
        /// <summary>
        /// Explicit values match the Legacy and Updates UpdateSeverity numbers, and the ordering
        /// from None up to Critical is what severity comparisons rely on.
        /// </summary>
        [EnumMember]
        None = 0,

        /// <summary>
        /// Not important update. Provides a minor enhancement.
        /// </summary>
        [EnumMember]
        Optional = 1,

        /// <summary>
        /// Recommended update to install. Provides weak enhancements and small fixes.
        /// </summary>
        [EnumMember]
        Recommended = 2,

        /// <summary>
        /// Critical update to install. Has major enhancements and is a very important update for proper functioning.
        /// </summary>
        [EnumMember]
        Critical = 3,
        Important = 4,
        Low = 5
    }
}
