namespace Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;

/// <summary>
/// Values are implicit indices from zero; adding a request anywhere but the end renumbers the ones
/// after it.
/// </summary>
public enum Requests : int
{
    SyncDescriptor,
    SaveDatabase,
    SaveSchedules,
    SaveAccessGroups,
    SaveReaders,
    SaveDoorGroups,
    SaveElevator,
    SaveIOLinker,
    ExecuteChangeover,
    QueryInputStatus,
}
