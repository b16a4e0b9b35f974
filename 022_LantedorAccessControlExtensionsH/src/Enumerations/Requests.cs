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
    // Members the drivers (021, 023, 024) use that this version of the enum lacked.
    CardAndKeypad = 11,
    CommitDatabase = 12,
    DownloadSchedulesToInterface = 13,
    FetchElevatorDataFromMemory = 14,
    ReadTemperature = 15,
    SetTimeMode = 16,
    SynchronizationRequest = 17,
    SystemQuery = 18,
    SystemSettings = 19,
    UpdateUserInfo = 20,
    VerifyInterface = 21,
    Version = 22,
}
