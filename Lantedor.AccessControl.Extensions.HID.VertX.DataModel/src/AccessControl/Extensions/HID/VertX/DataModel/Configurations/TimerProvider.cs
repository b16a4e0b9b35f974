using System;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations
{
    /// <summary>
    /// Hands out controller timer numbers by delegating every request to the configuration
    /// manager's in-memory store, keyed by timer type plus up to three guids and an index.
    /// </summary>
    public class TimerProvider
    {
        /// <summary>Modes for timers</summary>
        public enum TimerType
        {
            /// <summary>
            /// The enum value is part of the store key, so reordering or renaming members can
            /// change which stored timer a request resolves to.
            /// </summary>
            PeriodicOutputBehavior,
            PulseOutputBehavior,
            StateOutputBehavior,
            DoorRexTimer,
            ElevatorCardSwipe,
            ZoneArmingDelay,
            ZoneGracePeriod,
            DhoTimer1
        }

        /// <summary>defines manager so that we can use inmemorystore dictionaries which store uint continuously</summary>
        private readonly ConfigurationManagerBase m_configManager;

        /// <param name="configManager">Configuration manager obj to interact with</param>
        public TimerProvider(ConfigurationManagerBase configManager)
        {
            m_configManager = configManager;
        }

        /// <summary>
        /// Produce Timer uint from InMemoryStore
        /// </summary>
        /// <param name="zoneGuid">The zone guid associated with the timer</param>
        /// <param name="outputGuid">The guid of the output</param>
        /// <param name="outputBehaviorGuid">The guid of the output behavior</param>
        /// <param name="timerIndex">The number of the output timer</param>
        /// <returns>A timer uint used by the controller</returns>
        public uint GetValueForPeriodicOutputBehavior(Guid zoneGuid, Guid outputGuid, Guid outputBehaviorGuid, int timerIndex)
        {
            // Each timer index of the same output behavior is a separate key, so one behavior can
            // hold several distinct timers.
            return m_configManager.InMemoryStore.GetTimerID(TimerType.PeriodicOutputBehavior, zoneGuid, outputGuid, outputBehaviorGuid, timerIndex);
        }

        /// <summary>
        /// Produce Timer uint from InMemoryStore
        /// </summary>
        /// <param name="zoneGuid">The zone guid associated with the timer</param>
        /// <param name="outputGuid">The guid of the output</param>
        /// <param name="outputBehaviorGuid">The guid of the output behavior</param>
        /// <param name="timerIndex">The number of the output timer</param>
        /// <returns>A timer uint used by the controller</returns>
        public uint GetValueForPulseOutputBehavior(Guid zoneGuid, Guid outputGuid, Guid outputBehaviorGuid, int timerIndex)
        {
            return m_configManager.InMemoryStore.GetTimerID(TimerType.PulseOutputBehavior, zoneGuid, outputGuid, outputBehaviorGuid, timerIndex);
        }

        /// <summary>
        /// Produce Timer uint from InMemoryStore
        /// </summary>
        /// <param name="zoneGuid">The zone guid associated with the timer</param>
        /// <param name="outputGuid">The guid of the output</param>
        /// <param name="outputBehaviorGuid">The guid of the output behavior</param>
        /// <returns>A timer uint used by the controller</returns>
        public uint GetValueForStateOutputBehavior(Guid zoneGuid, Guid outputGuid, Guid outputBehaviorGuid)
        {
            // State behaviors always use index 0, so there is only one timer per zone, output and
            // behavior combination.
            return m_configManager.InMemoryStore.GetTimerID(TimerType.StateOutputBehavior, zoneGuid, outputGuid, outputBehaviorGuid, 0);
        }

        /// <summary>
        /// Produce Timer uint from InMemoryStore
        /// </summary>
        /// <param name="guidDoor">The door guid with the associated rex timer</param>
        /// <returns>A timer uint used by the controller</returns>
        public uint GetValueForDoorRexTimer(Guid guidDoor)
        {
            // Unused key slots are filled with Guid.Empty and index 0, so the door guid alone
            // identifies its REX timer.
            return m_configManager.InMemoryStore.GetTimerID(TimerType.DoorRexTimer, guidDoor, Guid.Empty, Guid.Empty, 0);
        }
        /// <summary>
        /// Returns the door held open timer for a door. It is keyed under DhoTimer1 with the door
        /// guid only, so it is distinct from the REX timer of the same door.
        /// </summary>
        public uint GetValuesForDoorHeldTimer(Guid guidDoor)
        {
            return m_configManager.InMemoryStore.GetTimerID(TimerType.DhoTimer1, guidDoor, Guid.Empty, Guid.Empty, 0);
        }
        /// <summary>
        /// Produce Timer uint from InMemoryStore
        /// </summary>
        /// <param name="guidElevator">The elevator guid with the associated card swipe timer</param>
        /// <returns>A timer uint used by the controller</returns>
        public uint GetValueForElevatorCardSwipe(Guid guidElevator)
        {
            // Keyed only by the elevator guid, so each elevator gets a single card swipe timer.
            return m_configManager.InMemoryStore.GetTimerID(TimerType.ElevatorCardSwipe, guidElevator, Guid.Empty, Guid.Empty, 0);
        }

        /// <summary>
        /// Produce Timer uint from InMemoryStore
        /// </summary>
        /// <param name="zoneGuid">The Zone guid with the associated Zone Arming Delay timer</param>
        /// <returns>A timer uint used by the controller</returns>
        public uint GetValueForZoneArmingDelay(Guid zoneGuid)
        {
            // A zone gets exactly one arming delay timer, because the index is fixed at 0.
            return m_configManager.InMemoryStore.GetTimerID(TimerType.ZoneArmingDelay, zoneGuid, Guid.Empty, Guid.Empty, 0);
        }

        /// <summary>
        /// Produce Timer uint from InMemoryStore
        /// </summary>
        /// <param name="zoneGuid">The Zone guid with the associated Zone Grace Period timer</param>
        /// <param name="index">The integer value of the Grace period started in configuration component</param>
        /// <returns>A timer uint used by the controller</returns>
        public uint GetValueForZoneGracePeriod(Guid zoneGuid, int index)
        {
            // Each grace period index gets its own timer, so the same zone can hold several grace
            // period timers side by side.
            return m_configManager.InMemoryStore.GetTimerID(TimerType.ZoneGracePeriod, zoneGuid, Guid.Empty, Guid.Empty, index);
        }

    }
}
