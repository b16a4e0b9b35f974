/*
 * Specialized offline synchronization info that adds a settable ForceReset flag, which is false by
 * default.
 */
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Synergis.Routables.Actions;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.DeviceExtension
{
    public class VertXOffineSynchronizationInfo :
        SpecializedOfflineSynchronizationInfo
    {
        public bool ForceReset
        {
            get;
            set;

        }

        public VertXOffineSynchronizationInfo() : base()
        {
        }
    }
}
