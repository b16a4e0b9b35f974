/*
 * Records two decoder availability flags in a data-contract type so that the flags can be
 * serialized.
 */
using System.Runtime.Serialization;

namespace Lantedor.Media.Common.Hardware
{
    /// <summary>Which hardware decoders a machine offers.</summary>
    [DataContract]
    public class HardwareConfiguration
    {
        /// <summary>
        /// Both flags stay false until they are set.
        /// </summary>
        public HardwareConfiguration()
        {
        }

        public HardwareConfiguration(bool isNvidiaAvailable, bool isQuickSyncAvailable)
        {
            IsNvidiaAvailable = isNvidiaAvailable;
            IsQuickSyncAvailable = isQuickSyncAvailable;
        }

        [DataMember]
        public bool IsNvidiaAvailable { get; set; }

        [DataMember]
        public bool IsQuickSyncAvailable { get; set; }
    }
}
