// Stand-in for the host platform's catalogue of unit capability requests: parameterless requests are
// shared instances compared by id; parameterised ones are classes carrying what the host asks about.
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.AccessControl.Interfaces.AccessManager
{
    public static class UnitCapabilities
    {
        public sealed class ParameterlessCapability : UnitCapabilityRequest
        {
            private ParameterlessCapability(Capabilities id) : base(id) { }
            public static UnitCapabilityRequest Create(Capabilities id) => new ParameterlessCapability(id);
        }

        public static readonly UnitCapabilityRequest CertificateChange = ParameterlessCapability.Create(Capabilities.CertificateChange);
        public static readonly UnitCapabilityRequest DoubleBadge = ParameterlessCapability.Create(Capabilities.DoubleBadge);
        public static readonly UnitCapabilityRequest Duress = ParameterlessCapability.Create(Capabilities.Duress);
        public static readonly UnitCapabilityRequest ElevatorControl = ParameterlessCapability.Create(Capabilities.ElevatorControl);
        public static readonly UnitCapabilityRequest ElevatorScheduleOverride = ParameterlessCapability.Create(Capabilities.ElevatorScheduleOverride);
        public static readonly UnitCapabilityRequest ElevatorUnlockSchedules = ParameterlessCapability.Create(Capabilities.ElevatorUnlockSchedules);
        public static readonly UnitCapabilityRequest FirstPersonRuleOnAccessRules = ParameterlessCapability.Create(Capabilities.FirstPersonRuleOnAccessRules);
        public static readonly UnitCapabilityRequest FirstPersonRuleOnSchedules = ParameterlessCapability.Create(Capabilities.FirstPersonRuleOnSchedules);
        public static readonly UnitCapabilityRequest FullyManagesZoneArmedStatus = ParameterlessCapability.Create(Capabilities.FullyManagesZoneArmedStatus);
        public static readonly UnitCapabilityRequest HardAntipassback = ParameterlessCapability.Create(Capabilities.HardAntipassback);
        public static readonly UnitCapabilityRequest IOLinking = ParameterlessCapability.Create(Capabilities.IOLinking);
        public static readonly UnitCapabilityRequest Interlock = ParameterlessCapability.Create(Capabilities.Interlock);
        public static readonly UnitCapabilityRequest InterlockAndAntiPassback = ParameterlessCapability.Create(Capabilities.InterlockAndAntiPassback);
        public static readonly UnitCapabilityRequest MaintainsProperRunningStates = ParameterlessCapability.Create(Capabilities.MaintainsProperRunningStates);
        public static readonly UnitCapabilityRequest MaxOccupancy = ParameterlessCapability.Create(Capabilities.MaxOccupancy);
        public static readonly UnitCapabilityRequest PasswordChange = ParameterlessCapability.Create(Capabilities.PasswordChange);
        public static readonly UnitCapabilityRequest ProduceOfflineEntryDetectionEvents = ParameterlessCapability.Create(Capabilities.ProduceOfflineEntryDetectionEvents);
        public static readonly UnitCapabilityRequest ProduceOnlineEntryDetectionEvents = ParameterlessCapability.Create(Capabilities.ProduceOnlineEntryDetectionEvents);
        public static readonly UnitCapabilityRequest ProduceScheduleUnlockEvents = ParameterlessCapability.Create(Capabilities.ProduceScheduleUnlockEvents);
        public static readonly UnitCapabilityRequest ProducesOutputEvents = ParameterlessCapability.Create(Capabilities.ProducesOutputEvents);
        public static readonly UnitCapabilityRequest ServerControlledFirmwareUpgrade = ParameterlessCapability.Create(Capabilities.ServerControlledFirmwareUpgrade);
        public static readonly UnitCapabilityRequest SimulateInitialOutputStateUpdateOnConnection = ParameterlessCapability.Create(Capabilities.SimulateInitialOutputStateUpdateOnConnection);
        public static readonly UnitCapabilityRequest SoftAntipassback = ParameterlessCapability.Create(Capabilities.SoftAntipassback);
        public static readonly UnitCapabilityRequest StrictAntipassbackAndTimeout = ParameterlessCapability.Create(Capabilities.StrictAntipassbackAndTimeout);
        public static readonly UnitCapabilityRequest SupportsInterlockOnHardAPBArea = ParameterlessCapability.Create(Capabilities.SupportsInterlockOnHardAPBArea);
        public static readonly UnitCapabilityRequest SupportsMultiUnitHardApb = ParameterlessCapability.Create(Capabilities.SupportsMultiUnitHardApb);
        public static readonly UnitCapabilityRequest SupportsMultiUnitInterlock = ParameterlessCapability.Create(Capabilities.SupportsMultiUnitInterlock);
        public static readonly UnitCapabilityRequest SupportsRelockOnClose = ParameterlessCapability.Create(Capabilities.SupportsRelockOnClose);
        public static readonly UnitCapabilityRequest SynchronizeElevatorOnUnlockingScheduleChange = ParameterlessCapability.Create(Capabilities.SynchronizeElevatorOnUnlockingScheduleChange);
        public static readonly UnitCapabilityRequest SynchronizeOnDeviceDataChange = ParameterlessCapability.Create(Capabilities.SynchronizeOnDeviceDataChange);
        public static readonly UnitCapabilityRequest SynchronizeOnInterfaceModuleDataChange = ParameterlessCapability.Create(Capabilities.SynchronizeOnInterfaceModuleDataChange);
        public static readonly UnitCapabilityRequest TwoManRule = ParameterlessCapability.Create(Capabilities.TwoManRule);
        public static readonly UnitCapabilityRequest VisitorDelegations = ParameterlessCapability.Create(Capabilities.VisitorDelegations);
        public static readonly UnitCapabilityRequest VisitorEscort = ParameterlessCapability.Create(Capabilities.VisitorEscort);

        public sealed class AntiPassbackOnSchedule : UnitCapabilityRequest
        {
            public AntiPassbackOnSchedule(AntipassbackMode mode) : base(Capabilities.AntiPassbackOnSchedule)
            {
                Mode = mode;
            }
            public AntipassbackMode Mode { get; }
        }

        public sealed class FirstPersonRuleScheduleOffset : UnitCapabilityRequest
        {
            public FirstPersonRuleScheduleOffset(TimeSpan offset) : base(Capabilities.FirstPersonRuleScheduleOffset)
            {
                Offset = offset;
            }
            public TimeSpan Offset { get; }
        }

        public sealed class FirstPersonRuleSupervisors : UnitCapabilityRequest
        {
            public FirstPersonRuleSupervisors(int count) : base(Capabilities.FirstPersonRuleSupervisors)
            {
                Count = count;
            }
            public int Count { get; }
        }

        public sealed class IgnoreRexForXAfterClose : UnitCapabilityRequest
        {
            public IgnoreRexForXAfterClose(TimeSpan ignoreDelay) : base(Capabilities.IgnoreRexForXAfterClose)
            {
                IgnoreDelay = ignoreDelay;
            }
            public TimeSpan IgnoreDelay { get; }
        }

        public sealed class IsSupportedZone : UnitCapabilityRequest
        {
            public IsSupportedZone(int deviceCount) : base(Capabilities.IsSupportedZone)
            {
                DeviceCount = deviceCount;
            }
            public int DeviceCount { get; }
        }

        public sealed class ProduceDoorForcedOpenEvents : UnitCapabilityRequest
        {
            public ProduceDoorForcedOpenEvents() : base(Capabilities.ProduceDoorForcedOpenEvents)
            {
            }
        }

        public sealed class ProduceDoorHeldOpenEvents : UnitCapabilityRequest
        {
            public ProduceDoorHeldOpenEvents() : base(Capabilities.ProduceDoorHeldOpenEvents)
            {
            }
        }

        public sealed class SupportOfflineDoorTriggerOutputActions : UnitCapabilityRequest
        {
            public SupportOfflineDoorTriggerOutputActions(EventType eventType) : base(Capabilities.SupportOfflineDoorTriggerOutputActions)
            {
                EventType = eventType;
            }
            public EventType EventType { get; }
        }

        public sealed class SupportsRelockDelay : UnitCapabilityRequest
        {
            public SupportsRelockDelay(bool relockOnClose, TimeSpan doorRelockDelay) : base(Capabilities.SupportsRelockDelay)
            {
                RelockOnClose = relockOnClose;
                DoorRelockDelay = doorRelockDelay;
            }
            public bool RelockOnClose { get; }
            public TimeSpan DoorRelockDelay { get; }
        }
    }
}
