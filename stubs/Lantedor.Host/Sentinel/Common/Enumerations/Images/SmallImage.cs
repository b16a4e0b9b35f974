// Stand-in for the host platform's image catalogue (small images). The host's images are not in this tree: only None.
namespace Lantedor.Sentinel.Common.Enumerations.Images
{
    public enum SmallImage
    {
        None = 0,
        CustomAction,
        CustomEvent,
        DataStructureGuid,
        DataStructureString,
        EventCustom,
        Information,
        MapLocation,
        PropertyGroupByZone,
        SecEventSourcesTopLevel,
        Unknown,
        rtrFeedbackDoorForced,
        rtrSmallCameraArchiveOut,
        rtrSmallHardwareActionCut,
    }
}
