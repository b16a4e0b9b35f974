// Stand-in for the host platform's image catalogue (large images). The host's images are not in this tree: only None.
namespace Lantedor.Sentinel.Common.Enumerations.Images
{
    public enum LargeImage
    {
        None = 0,
        Error,
        Alert,
        Info,
        SmartMessage,
        Folder,
        Incidents,
        LargeImage71,
        MoveUnit,
        PersonalView,
        UserTaskPrivate,
        UserTaskPublic,
        svg_action_edit_Blue,
        svg_action_viewIncident_Blue,
        Undefined,
        Completed,
        CustomTask,
        ParkingSessions,
        ParkingManagementReport,
        RectangleSelect,
        Client,
        AlarmActive_RedOnWhite,
        AlarmInactive_TransparentBackground,
        MobileUser,
        DoorOpened,
        DoorClosed,
    }
}
