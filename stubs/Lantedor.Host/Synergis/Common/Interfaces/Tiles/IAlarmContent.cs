// Stand-in for the host platform's content showing an alarm instance.
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface IAlarmContent
    {
        /// <summary>The state of the alarm instance.</summary>
        AlarmState State { get; }
    }
}
