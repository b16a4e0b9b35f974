using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.Services
{
    /// <summary>
    /// Enumerates the possible states when exporting video contents.
    /// </summary>
    public enum VideoExportState
    {
        /// <summary>
        /// The state of the export is undefined.
        /// </summary>
        Undefined,

        /// <summary>
        /// The full sequence is successfully exported.
        /// </summary>
        [Enumeration(ResourceId = 2655)]
        Successful,

        /// <summary>
        /// The export is cancelled explicitly by the user during processing.
        /// </summary>
        [Enumeration(ResourceId = 1602)]
        Cancelled,

        /// <summary>
        /// The export process could not find the requested footage.
        /// </summary>
        [Enumeration(ResourceId = 1547)]
        NoVideoAvailable,

        /// <summary>
        /// The export process is canceled because the specified server is not connected.
        /// </summary>
        [Enumeration(ResourceId = 5934)]
        SpecifiedServerUnavailable,

        /// <summary>
        /// The connection to the Directory was lost during the export process.
        /// </summary>
        [Enumeration(ResourceId = 2520)]
        ConnectionLost,

        /// <summary>
        /// The export process is canceled because the specified camera cannot be found in the system.
        /// </summary>
        [Enumeration(ResourceId = 5935)]
        EntityNotFound,

        /// <summary>
        /// The export process is canceled because some configuration and/or resources are not available.
        /// </summary>
        [Enumeration(ResourceId = 5933)]
        MissingConfiguration,

        /// <summary>
        /// An unexpected error occurred during the export.
        /// </summary>
        [Enumeration(ResourceId = 5932)]
        ErrorOccured,

        /// <summary>
        /// The Unit Playback Capacity is reached when playback another camera
        /// </summary>
        [Enumeration(ResourceId = 268435679)]
        MaximumUnitPlaybackConnection,

        /// <summary>
        /// The System Playback Capacity is reached when playback another camera
        /// </summary>
        [Enumeration(ResourceId = 268435680)]
        PlaybackCapacityReached,

        /// <summary>
        /// The destination drive has not enough space to store the video.
        /// </summary>
        [Enumeration(ResourceId = 5071)]
        NotEnoughSpace,

        /// <summary>
        /// No valid export path in settings
        /// </summary>
        [Enumeration(ResourceId = 10812)]
        NoPathAvailable,

        /// <summary>
        /// The export process is canceled due to the lack of free space.
        /// </summary>
        [Enumeration(ResourceId = 10783)]
        PartiallySuccessful,

        /// <summary>
        /// The file-level errors from here on have no numeric values, so each takes the previous
        /// member plus one; inserting a member shifts every later value.
        /// </summary>
        [Enumeration(ResourceId = 11135)]
        ErrorFileCreation,

        [Enumeration(ResourceId = 11134)]
        ErrorFileAllocation,

        [Enumeration(ResourceId = 11133)]
        ErrorPathTooLong,

        /// <summary>
        /// Each ResourceId selects the localized message shown for the state; the ids of these
        /// error members are not in member order, so adding one means checking its id by hand.
        /// </summary>
        [Enumeration(ResourceId = 11132)]
        ErrorNoWriteAccess,

        [Enumeration(ResourceId = 11131)]
        ErrorNoSessionDescriptor,

        [Enumeration(ResourceId = 11128)]
        ErrorGettingSequenceList,

        [Enumeration(ResourceId = 11129)]
        ErrorRTSPSession,

        /// <summary>
        /// Its ResourceId sits outside the run used by its neighbours, so it takes a message that
        /// is defined elsewhere.
        /// </summary>
        [Enumeration(ResourceId = 9458)]
        ErrorPlaybackSourceDeleted,

        [Enumeration(ResourceId = 11130)]
        ErrorExportUnhandledException,

        /// <summary>
        /// Large ResourceId values like this one are passed through as given and never split into
        /// parts.
        /// </summary>
        [Enumeration(ResourceId = 268435792)]
        ErrorLegacyExportAllSequenceEncrypted,

        [Enumeration(ResourceId = 268435864)]
        ErrorRTSPSecureSession,

        [Enumeration(ResourceId = 12605)]
        ErrorUnauthorized,

        /// <summary>
        /// Members down to UnableToSatisfy keep implicit values, so ExportStarted is pinned at 40
        /// to give it a fixed value whatever comes before it; adding members before it must stay
        /// below 40 or two members will share a value.
        /// </summary>
        [Enumeration(ResourceId = 4228)]
        InsufficientPrivilege,

        /// <summary>
        /// The camera broadcast speed could not be satisfied.
        /// </summary>
        [Enumeration(ResourceId = 268437726)]
        UnableToSatisfy,

        /// <summary>
        /// The export is now in progress.
        /// </summary>
        [Enumeration(ResourceId = 5936)]
        ExportStarted = 40,

        /// <summary>
        /// Returned when insufficient privilege is detected and the user chose no for encryption password.
        /// This is only used by the ConvertToLanteDor, not the G64XExporter.
        /// </summary>
        [Enumeration(ResourceId = 12008)]
        ErrorExportAllSequenceEncrypted,

        /// <summary>
        /// Some files are missing
        /// </summary>
        [Enumeration(ResourceId = 268437869)]
        MissingFiles,

        /// <summary>
        /// The managed appliance could not be reached.
        /// </summary>
        /// <description>The managed appliance is associated to one or more cameras and has been installed from Security Center. The management interface allows to securely administer the appliance from Security Center, but without replacing its native management tools.</description>
        [Enumeration(ResourceId = 17757)]
        ManagedApplianceUnreachable
    }
}
