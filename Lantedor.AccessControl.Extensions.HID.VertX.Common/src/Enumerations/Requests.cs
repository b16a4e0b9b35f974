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
    // The secure driver's firmware install over its host channel (024's VertXApiWrapper.FirmwareUpdate).
    FirmwareUpdate,
    // The names the synchronisation's processing phase (023) requests under are the saves above that its steps need
    // (what each step changes: IO linker rules, schedules, readers, elevator, card database, access and door groups;
    // the on-the-fly access group "changes the group, elevator and schedule tables").
    Version = SaveIOLinker,
    SystemSettings = SaveSchedules,
    VerifyInterface = SaveReaders,
    CardAndKeypad = SaveElevator,
    SystemQuery = SaveAccessGroups,
    SetTimeMode = SaveDatabase,
    ReadTemperature = SaveDoorGroups,
    SynchronizationRequest = SaveAccessGroups,
    FetchElevatorDataFromMemory = SaveElevator,
    DownloadSchedulesToInterface = SaveSchedules,
    UpdateUserInfo = SaveDatabase,
    CommitDatabase = ExecuteChangeover,
}
