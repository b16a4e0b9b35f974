// Stand-in for the host platform's content showing an alarm instance.
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface IAlarmContent
    {
        /// <summary>The state of the alarm instance.</summary>
        AlarmState State { get; }

        /// <summary>The alarm entity.</summary>
        System.Guid EntityGuid { get; }

        /// <summary>The id of the alarm instance.</summary>
        int InstanceID { get; }
    }
}
