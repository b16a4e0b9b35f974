// Stand-in for the host platform's image catalogue (small images). The host's images are not in this tree: only None.
namespace Lantedor.Sentinel.Common.Enumerations.Images
{
    public enum SmallImage
    {
        None = 0,
        Unknown,
        RedChecked,
        VolumeMuted,
        VolumeLow,
        VolumeMedium,
        VolumeHigh,
        VolumeMutedOptional,
        VolumeLowOptional,
        VolumeMediumOptional,
        VolumeHighOptional,
        Ok,
        Task_Database_16x16,
        CustomAction,
        CustomEvent,
        DataStructureGuid,
        DataStructureString,
        EventCustom,
        Information,
        MapLocation,
        PropertyGroupByZone,
        SecEventSourcesTopLevel,
        rtrFeedbackDoorForced,
        rtrSmallCameraArchiveOut,
        rtrSmallHardwareActionCut,
    }
}
