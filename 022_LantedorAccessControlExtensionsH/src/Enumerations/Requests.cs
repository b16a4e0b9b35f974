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
    // Names the callers (021, 023, 024) use; no file gives their values, so the compiler numbers them.
    SynchronizationRequest,
    FetchElevatorDataFromMemory,
    DownloadSchedulesToInterface,
    UpdateUserInfo,
    VerifyInterface,
    Version,
    CardAndKeypad,
    SystemSettings,
    SystemQuery,
    SetTimeMode,
    ReadTemperature,
    CommitDatabase,
    // The secure driver's firmware install over its host channel (024's VertXApiWrapper.FirmwareUpdate).
    FirmwareUpdate,
}
