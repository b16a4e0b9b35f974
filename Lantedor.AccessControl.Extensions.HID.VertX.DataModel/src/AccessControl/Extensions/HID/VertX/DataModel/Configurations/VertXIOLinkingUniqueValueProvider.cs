using System;
using System.Xml.Serialization;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Api;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations
{
    /// <summary>
    /// Turns configuration items into controller logical ids. Fixed ranges are computed from
    /// interface and door numbers, and all other ids come from the in-memory store by clue.
    /// </summary>
    public class VertXIOLinkingUniqueValueProvider
    {
        #region Private Members

        private readonly ConfigurationManagerBase m_configManager;

        /// <summary>
        /// The number of outputs per interface dedicated for the maintenance mode rule
        /// </summary>
        private const uint NB_OF_OUTPUTS_PER_IF_FOR_MAINTENANCE_MODE_RULE = 12;

        /// <summary>
        /// The number of door monitors per V100 dedicated for the door alarm rules
        /// </summary>
        private const uint NB_OF_DOOR_MONITORS_PER_V100_FOR_DOOR_ALARM_RULES = 2;
        /// <summary>
        /// Variable layout: maintenance mode uses 1 to 384, then four 64-wide door alarm blocks
        /// start at 385, 449, 513 and 577.
        /// </summary>
        private const uint NB_OF_MAINTENANCEMODE_VARS = 384;
        private const uint NB_OF_VARS_PER_DOORALARM = 64;

        #region VariablesStart

        /// <summary>
        /// The variable range for the maintenance mode rule 
        /// </summary>
        private const uint MAINTENANCE_MODE_RULES_VAR_START_INDEX = 1;

        /// <summary>
        /// The variable range for the door held alarm silenced rule 
        /// </summary>
        private const uint DOOR_HELD_ALARM_SILENCED_RULES_VAR_START_INDEX = MAINTENANCE_MODE_RULES_VAR_START_INDEX + NB_OF_MAINTENANCEMODE_VARS;
        private const uint DOOR_HELD_ALARM_SILENCED_ON_DOOR_CLOSE_RULES_VAR_START_INDEX = DOOR_HELD_ALARM_SILENCED_RULES_VAR_START_INDEX + NB_OF_VARS_PER_DOORALARM;
        private const uint DOOR_FORCED_ALARM_SILENCED_RULES_VAR_START_INDEX = DOOR_HELD_ALARM_SILENCED_ON_DOOR_CLOSE_RULES_VAR_START_INDEX + NB_OF_VARS_PER_DOORALARM;
        private const uint DOOR_FORCED_ALARM_SILENCED_ON_DOOR_CLOSE_VAR_START_INDEX = DOOR_FORCED_ALARM_SILENCED_RULES_VAR_START_INDEX + NB_OF_VARS_PER_DOORALARM;
        private const uint DOOR_FORCED_ALARM_SILENCED_ON_ACCESSGRANTED_VAR_START_INDEX = DOOR_FORCED_ALARM_SILENCED_ON_DOOR_CLOSE_VAR_START_INDEX + NB_OF_VARS_PER_DOORALARM;
        /// <summary>
        /// These two fixed bases lie outside the computed blocks above, and 1409 is exactly 384
        /// past 1025.
        /// </summary>
        private const uint DOOR_HELD_EVENT_TRIGGER_IGNORE_RULES_INDEX = 1025;
        private const uint DOOR_FORCED_EVENT_TRIGGER_IGNORE_RULES_INDEX = 1409;
        #endregion //VariablesStart

        #endregion //Private Members

        #region Public Properties

        public BoardType ControllerType { get; set; }

        public DiscoverInterfaces DiscoveredInterfaces { get; set; }
        public string FirmwareVersion { get; }
        public VertXApiBase VertXManager { get; }
        public CfgFile FileLocationManager { get; }

        public InMemoryModel InMemoryStore
        {
            get
            {
                return m_configManager.InMemoryStore;
            }
        }

        public InterfaceBoards InterfaceBoardConfig { get; }
        public Readers ReadersConfig { get; }
        public InternalID InternalIdConfig { get; }

        public IDatastoreProxy Proxy { get; set; }

        public Guid UnitGuid { get; }

        #endregion //Public Properties

        #region Constructors

        /// <param name="configManager">The configuration manager</param>
        public VertXIOLinkingUniqueValueProvider(ConfigurationManagerBase configManager)
        {
            m_configManager = configManager;
        }

        #endregion //Constructors

        #region Public Methods

        /// <summary>
        /// Retrieves the logical id for a given entity Guid
        /// </summary>
        /// <param name="valueType">The type of the value to retrieve the logical id for</param>
        /// <param name="clue">The clue to uniquely identify a cached value of type 'valueType'</param>
        /// <returns>The unique logical value associated with this entity Guid</returns>
        public UInt32 GetId(VertXValues valueType, string clue)
        {
            // Ids requested by clue have no owning entity, so Guid.Empty is stored as the owner.
            return InMemoryStore.GetLogicalValue(valueType, clue, Guid.Empty);
        }

        /// <summary>
        /// Retrieves the logical id for a given entity Guid
        /// </summary>
        /// <param name="valueType">The type of the value to retrieve the logical id for</param>
        /// <param name="entityGuid">The Guid of the entity owning the logical id</param>
        /// <returns>The unique logical value associated with this entity Guid</returns>
        public UInt32 GetId(VertXValues valueType, Guid entityGuid)
        {
            return InMemoryStore.GetLogicalValue(valueType, entityGuid.ToString(), entityGuid);
        }

        /// <summary>
        /// Retrieves the maintenance mode rule logical id for a given output
        /// </summary>
        /// <param name="interfaceId">The interface id containing the output</param>
        /// <param name="outputIndex">The index of the output(1 to 3 for Reader0, 4 to 6 for Reader1, 7 to 12 for outputs 1- 6).</param>
        /// <returns>The maintenance mode rule logical id for the given output</returns>
        public UInt32 GetMaintenanceModeLogicalId(UInt32 interfaceId, UInt32 outputIndex)
        {
            // Example: interface 2, output 5 gives 2*12 + 5 - 1 + 1 = 29. Output indexes run 1 to
            // 12, so interfaces 0 to 31 fit within the 384 maintenance variables.
            return (interfaceId * NB_OF_OUTPUTS_PER_IF_FOR_MAINTENANCE_MODE_RULE + outputIndex - 1) + MAINTENANCE_MODE_RULES_VAR_START_INDEX;
        }

        /// <summary>
        /// Retrieves the logical input associated with dho silenced on door close for a given door side
        /// </summary>
        /// <param name="interfaceId">The interface board id of the door monitors</param>
        /// <param name="doorSide">The index of the door in the interface board(1 or 2)</param>
        /// <returns>The logical input id for the DHO Silenced rule bound for this door side</returns>
        public UInt32 GetDoorHeldAlarmSilencedOnDoorCloseLogicalInputId(UInt32 interfaceId, UInt32 doorSide)
        {
            // Example: interface 3, door side 2 gives 3*2 + 2 - 1 + 449 = 456. A 64-wide block
            // holds interfaces 0 to 31.
            return (interfaceId * NB_OF_DOOR_MONITORS_PER_V100_FOR_DOOR_ALARM_RULES + doorSide - 1) + DOOR_HELD_ALARM_SILENCED_ON_DOOR_CLOSE_RULES_VAR_START_INDEX;
        }

        /// <summary>
        /// Retrieves the logical input associated with dho silenced for a given door side
        /// </summary>
        /// <param name="interfaceId">The interface board id of the door monitors</param>
        /// <param name="doorSide">The index of the door in the interface board(1 or 2)</param>
        /// <returns>The logical input id for the DHO Silenced rule bound for this door side</returns>
        public UInt32 GetDoorHeldAlarmSilencedLogicalInputId(UInt32 interfaceId, UInt32 doorSide)
        {
            return (interfaceId * NB_OF_DOOR_MONITORS_PER_V100_FOR_DOOR_ALARM_RULES + doorSide - 1) + DOOR_HELD_ALARM_SILENCED_RULES_VAR_START_INDEX;
        }

        /// <summary>
        /// Retrieves the logical input associated with dfo silenced for a given door side
        /// </summary>
        /// <param name="interfaceId">The interface board id of the door monitors</param>
        /// <param name="doorSide">The index of the door in the interface board(1 or 2)</param>
        /// <returns>The logical input id for the DFO Silenced rule bound for this door side</returns>
        public UInt32 GetDoorForcedAlarmSilencedLogicalInputId(UInt32 interfaceId, UInt32 doorSide)
        {
            return (interfaceId * NB_OF_DOOR_MONITORS_PER_V100_FOR_DOOR_ALARM_RULES + doorSide - 1) + DOOR_FORCED_ALARM_SILENCED_RULES_VAR_START_INDEX;
        }

        /// <summary>
        /// Retrieves the logical input associated with dfo silenced on door close for a given door side
        /// </summary>
        /// <param name="interfaceId">The interface board id of the door monitors</param>
        /// <param name="doorSide">The index of the door in the interface board(1 or 2)</param>
        /// <returns>The logical input id for the DFO Silenced rule bound for this door side</returns>
        public UInt32 GetDoorForcedAlarmSilencedOnDoorCloseLogicalInputId(UInt32 interfaceId, UInt32 doorSide)
        {
            return (interfaceId * NB_OF_DOOR_MONITORS_PER_V100_FOR_DOOR_ALARM_RULES + doorSide - 1) + DOOR_FORCED_ALARM_SILENCED_ON_DOOR_CLOSE_VAR_START_INDEX;
        }

        /// <summary>
        /// Retrieves the logical input associated with dfo silenced on granted access for a given door side
        /// </summary>
        /// <param name="interfaceId">The interface board id of the door monitors</param>
        /// <param name="doorSide">The index of the door in the interface board(1 or 2)</param>
        /// <returns>The logical input id for the DFO Silenced rule bound for this door side</returns>
        public UInt32 GetDoorForcedAlarmSilencedOnAccessGrantedLogicalInputId(UInt32 interfaceId, UInt32 doorSide)
        {
            return (interfaceId * NB_OF_DOOR_MONITORS_PER_V100_FOR_DOOR_ALARM_RULES + doorSide - 1) + DOOR_FORCED_ALARM_SILENCED_ON_ACCESSGRANTED_VAR_START_INDEX;
        }

        /// <summary>
        /// Retrieves the logical id which ignore the Forced open door event trigger
        /// </summary>
        /// <param name="interfaceId">The interface board id of the door monitors</param>
        /// <param name="doorSide">The index of the door in the interface board(1 or 2)</param>
        /// <returns>The logical input id for the event trigger</returns>
        public UInt32 GetIgnoreDoorForcedOpenEventTriggerLogicalInputId(UInt32 interfaceId, UInt32 doorSide)
        {
            return (interfaceId * NB_OF_DOOR_MONITORS_PER_V100_FOR_DOOR_ALARM_RULES + doorSide - 1) + DOOR_FORCED_EVENT_TRIGGER_IGNORE_RULES_INDEX;
        }

        /// <summary>
        /// Retrieves the logical id which ignore the held open door event trigger
        /// </summary>
        /// <param name="interfaceId">The interface board id of the door monitors</param>
        /// <param name="doorSide">The index of the door in the interface board(1 or 2)</param>
        /// <returns>The logical input id for the event trigger</returns>
        public UInt32 GetIgnoreDoorHeldOpenEventTriggerLogicalInputId(UInt32 interfaceId, UInt32 doorSide)
        {
            return (interfaceId * NB_OF_DOOR_MONITORS_PER_V100_FOR_DOOR_ALARM_RULES + doorSide - 1) + DOOR_HELD_EVENT_TRIGGER_IGNORE_RULES_INDEX;
        }

        /// <summary>
        /// Retrieves the logical id for a given Output(Relays, SioOutputs, Reader's indicators(Green LED)) descriptor
        /// </summary>
        /// <param name="outputDescriptor">The descriptor of the output</param>
        /// <returns>The logical id of the outout descriptor</returns>
        public UInt32 GetOutputLogicalId(OutputDescriptor outputDescriptor)
        {
            // The :d2 format pads each part, so interface 1 with function 12 becomes "0112".
            // Without padding, different pairs could join into the same clue.
            return GetId(VertXValues.OutputDescriptor, $"{outputDescriptor.InterfaceID:d2}{outputDescriptor.FunctionCode:d2}");
        }

        /// <summary>
        /// Retrieves the logical id for the DHO timers
        /// </summary>
        /// <param name="interfaceId">The interface board id of the Door Held Output</param>
        /// <param name="id">The identifier of the Door Held Output</param>
        /// <returns>The logical ids that need to be applied in the metric app</returns>
        public Tuple<UInt32, UInt32> GetDhoLogicalIds(uint interfaceId, string id)
        {
            // Two separate variables are reserved for each door held output, told apart by the
            // _var1 and _var2 suffixes.
            return Tuple.Create(
                GetId(VertXValues.OutputDescriptor, $"{interfaceId}{id}_DHO_var1"),
                GetId(VertXValues.OutputDescriptor, $"{interfaceId}{id}_DHO_var2"));
        }

        /// <summary>
        /// Retrieves the logical id used to enable an output(Relays, SioOutputs, Reader's indicators(Green LED)) on a given schedule 
        /// </summary>
        /// <param name="outputDescriptor">The descriptor of the output</param>
        /// <returns>The logical id of the outout schedule</returns>
        public UInt32 GetOutputScheduleLogicalId(OutputDescriptor outputDescriptor)
        {
            // The "Schedule" suffix keeps the schedule id apart from the output's own id under the
            // same value type.
            return GetId(VertXValues.OutputDescriptor, $"{outputDescriptor.InterfaceID:d2}{outputDescriptor.FunctionCode:d2}{"Schedule"}");
        }

        #endregion //Public Methods

        public string GetClue(uint id)
        {
            return this.InMemoryStore.GetClueForLogicalValue(id);
        }

        #region Xml serializable wrapper for unique values

        /// <summary>
        /// The value type is serialized as an int, so renumbering VertXValues would break mappings
        /// that were already saved.
        /// </summary>
        [Serializable]
        [XmlRoot("LogicalValue")]
        public class LogicalValueMapping
        {
            [XmlElement("Clue")]
            public string Clue { get; set; }

            [XmlElement("LogicalId")]
            public uint Id { get; set; }

            [XmlIgnore]
            public VertXValues ValueType { get; set; }

            [XmlElement("ValueType")]
            public int ValueTypeForSerialization
            {
                get
                {
                    return (int)ValueType;
                }
                set
                {
                    this.ValueType = (VertXValues)value;
                }
            }

            [XmlElement("OwnerEntity")]
            public Guid OwnerEntity { get; set; }

            /// <summary>
            /// Equality compares only the clue and the value type. Id and owner are ignored, so two
            /// mappings with different ids can be equal.
            /// </summary>
            public override bool Equals(object obj)
            {
                var target = obj as LogicalValueMapping;
                if (target == null)
                {
                    return false;
                }

                if (!string.Equals(Clue, target.Clue))
                {
                    return false;
                }

                if (ValueType != target.ValueType)
                {
                    return false;
                }
                return true;
            }

            public override int GetHashCode()
            {
                // Clue must not be null here, or computing the hash throws.
                return Clue.GetHashCode() | ValueType.GetHashCode();
            }
        }

        #endregion
    }
}
