/*
 * Entity kinds, written to and read from JSON by Json.NET as member names, not numbers, through
 * StringEnumConverter.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace TelroTo.Common
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum EntityType
    {
        None,
        AccessPoints,
        AccessRules,
        Alarms,
        Applications,
        Areas,
        Cameras,
        Cardholders,
        CardholderGroups,
        Credentials,
        Devices,
        Doors,
        Elevators,
        Roles,
        OutputBehaviors,
        Partitions,
        SystemConfigurations,
        /// <summary>
        /// Schedules = 18 skips 17, and counting goes on from here: Units is 19, Users 20.
        /// </summary>
        Schedules = 18,
        Units,
        Users,
        UserGroups,
        Visitors,
        Zones,
        Macros,
        CashRegisters,
        /// <summary>
        /// LprUnits = 27 skips 26; Patrollers follows as 28.
        /// </summary>
        LprUnits = 27,
        Patrollers,
        Permits,
        Hotlists,
        OvertimeRules,
        PermitRules,
        SharedPermitRules,
        UserTasks,
        IntrusionAreas,
        IntrusionUnits,
        Servers,
        Assets,
        VideoUnits,
        Files,
        Monitors,
        /// <summary>
        /// ThreatLevels = 43 skips 42, so Streams is 44, Networks 45, Agents 46 and Routes 47.
        /// </summary>
        ThreatLevels = 43,
        Streams,
        Networks,
        Agents,
        Routes,
        Badges,
        Sequences,
        TilePlugin,
        MlpiRules,
        ScheduledTasks,
        AnalogMonitors,
        AnalogMonitorGroups,
        InterfaceModules,
        TransferGroups,
        CustomEntities,
        Maps,
        Keyboard,
        ArchivedStream,
        HardwareUnits,
        ParkingZones,
        ParkingRules,
        FusionStream,
        // Members below are the ones the other update-service parts use; they are appended so the values above stay.
        Platform_AccessControlUnit = 44,
        /// <summary>
        /// Each Platform_ member shares its number with an earlier one: Platform_AccessControlUnit
        /// with Streams (44), Platform_Camera with Networks (45), Platform_IO with Agents (46),
        /// Platform_LPR with Routes (47); paired members are equal values, so comparisons and
        /// switches cannot tell them apart.
        /// </summary>
        Platform_Camera = 45,
        Platform_IO = 46,
        Platform_LPR = 47
    }
}
