namespace Lantedor.Sentinel.DeviceExtension.SMC.Workflows
{
    using Lantedor.Sentinel.DeviceExtension.SMC.Communication;
    using Lantedor.Sentinel.DeviceExtension.SMC.Protocol;

    /// <summary>
    /// Members take implicit values starting at 0, so None is the default value of an unset field.
    /// Inserting or reordering a member renumbers every member after it. Any code that relies on
    /// the numeric value of a stage would then see a different stage.
    /// </summary>
    public enum SynchronizationStage
    {
        /// <summary>
        /// Don't use.  Default stage
        /// </summary>
        None,

        /// <summary>
        /// Synchronizes <see cref="SMCTimezone"/>.
        /// </summary>
        Timezone,

        /// <summary>
        /// Synchronizes <see cref="SMCPeers"/>.
        /// </summary>
        HostPeers,

        /// <summary>
        /// Synchronizes <see cref="SMCDisabled"/>, <see cref="SMCCredentialHint"/>.
        /// </summary>
        DisabledCardholdersCredentialsHints,

        /// <summary>
        /// Synchronizes <see cref="SMCPermissionLevels"/>, <see cref="SMCAreaAccess"/>.
        /// </summary>
        AreaAccessPermissionLevels,

        /// <summary>
        /// Synchronizes <see cref="SMCFirstInAreas"/>, <see cref="SMCMasterCodes"/> and <see cref="SMCGlobalAntiPassbackGroups"/>.
        /// </summary>
        BookKeeping,

        /// <summary>
        /// Synchronizes DeviceCustomProperties.
        /// </summary>
        DeviceCustomProperties,

        /// <summary>
        /// Synchronizes <see cref="SMCInterface"/> module instances owned by host.
        /// </summary>
        HostOwnedInterfaceModules,

        /// <summary>
        /// Synchronizes the freebie page indexes (i.e. InOutBoard, LCK) for the Cardholders
        /// </summary>
        CardholderFreebies,

        /// <summary>
        /// Synchronizes <see cref="SMCAreas"/>.
        /// </summary>
        Areas,

        /// <summary>
        /// Synchronizes Properties.
        /// </summary>
        DeviceProperties,

        /// <summary>
        /// Synchronizes peer to peer configuration
        /// </summary>
        PeerToPeerConfiguration,

        /// <summary>
        /// Synchronizes <see cref="SMCLinks"/>, <see cref="SMCAreaAbove"/> and (for Intelligent Devices) <see cref="SMCAreaConnections"/>.
        /// </summary>
        Topology,

        /// <summary>
        /// Synchronizes <see cref="SMCSchedules" />, <see cref="SMCDateRule" />, <see cref="SMCTimeRule" /> and <see cref="SMCScheduleBasedAccessRule" />.
        /// </summary>
        Schedules,

        /// <summary>
        /// Synchronizes <see cref="SMCAccessRules"/>.
        /// </summary>
        AccessRules,

        /// <summary>
        /// Synchronizes <see cref="SMCCardholderGroups"/>.
        /// </summary>
        CardholderGroups,

        /// <summary>
        /// Synchronizes <see cref="SMCZones"/>.
        /// </summary>
        Zones,

        /// <summary>
        /// Synchronizes <see cref="SMCIoZones"/>.
        /// </summary>
        IoZones,

        /// <summary>
        /// Synchronizes <see cref="SMCReaders"/>, <see cref="SMCDoors"/>.
        /// </summary>
        Doors,

        /// <summary>
        /// Synchronizes <see cref="SMCElevatorTransitions"/>.
        /// </summary>
        Elevators,

		/// <summary>
        /// Synchronizes <see cref="SMCTimeRestrictions"/>, <see cref="SMCEntranceRestrictions"/>, <see cref="SMCVisitorDelegations"/>.
        /// </summary>
        VisitorDelegations,

        /// <summary>
        /// Synchronizes the cardholder store
        /// </summary>
        Stores,

        /// <summary>
        ///     Rebuilds <see cref="SMCGuardView" />.
        /// </summary>
        StoresRebuildGuardsView,

        /// <summary>
        ///     Synchronizes <see cref="SMCCredentialCardholderPage" />.
        /// </summary>
        StoresCredentialPages,

        /// <summary>
        /// Synchronizes <see cref="SMCCardholderEmergencyContact"/>, <see cref="SMCCardholderDetails"/>, <see cref="SMCCardholderGroup2"/>, <see cref="SMCCardholderParent"/>, <see cref="SMCCardholderPage"/>, <see cref="SMCVisitorGuard"/> and <see cref="SMCGuardView"/>.
        /// </summary>
        StoresGuards,

        /// <summary>
        /// Synchronizes <see cref="SMCCardholderEmergencyContact"/> and <see cref="SMCCardholderPage"/>
        /// </summary>
        StoresCardholderPages,

        /// <summary>
        /// Synchronizes <see cref="SMCCardholderGroup2"/>
        /// </summary>
        StoresCardholderGroupPages,

        /// <summary>
        /// Synchronizes <see cref="SMCCardholderParent"/>
        /// </summary>
        StoresCardholderParentPages,

        /// <summary>
        /// Synchronizes <see cref="SMCCardholderDetails"/>
        /// </summary>
        StoresCardholderDetailsPages,

        /// <summary>
        /// Finalizes synchronization process.
        /// </summary>
        Finalization,

        /// <summary>A stage not known to the history (the default stage).</summary>
        Unknown = None,

        /// <summary>The stores stage under the name the workflow checks it by.</summary>
        SyncStores = Stores,
    }
}
