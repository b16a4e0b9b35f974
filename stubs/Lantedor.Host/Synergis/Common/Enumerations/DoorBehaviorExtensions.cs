// Stand-in for the host platform's reading of a door's forced-open and held-open alarm settings.
namespace Lantedor.Synergis.Common.Enumerations
{
    public static class DoorBehaviorExtensions
    {
        /// <summary>Whether the alarm sends events (every setting but None).</summary>
        public static bool IsSendingEvents(this DoorForcedBehavior behavior) => behavior != DoorForcedBehavior.None;

        public static bool IsSendingEvents(this DoorHeldBehavior behavior) => behavior != DoorHeldBehavior.None;

        /// <summary>The reader buzzer part of the setting: None when the buzzer does not sound.</summary>
        public static DoorForcedBehavior GetReaderBuzzerBehavior(this DoorForcedBehavior behavior)
            => behavior == DoorForcedBehavior.SendEvents ? DoorForcedBehavior.None : behavior;

        public static DoorHeldBehavior GetReaderBuzzerBehavior(this DoorHeldBehavior behavior)
            => behavior == DoorHeldBehavior.SendEvents ? DoorHeldBehavior.None : behavior;
    }
}
