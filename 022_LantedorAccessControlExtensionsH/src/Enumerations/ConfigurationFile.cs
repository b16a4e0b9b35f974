namespace Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;

/// <summary>
/// Members have no explicit values, so each takes its declaration index; inserting or reordering
/// entries shifts every later value, including Unknown.
/// </summary>
public enum ConfigurationFile
{
    IdentDb,
    AccessDb,
    NewIdentDb,
    NewAccessDb,
    AccessGroups,
    CardSets,
    CommCfg,
    CommHosts,
    DoorGroups,
    Elevator,
    EventLog,
    EventMsg,
    Fmts,
    HereIAm,
    Holidays,
    InterfaceBoards,
    IOLinkerRules,
    KeyPadFile,
    MsgPriority,
    PinReaders,
    Readers,
    Schedules,
    HeartBeat,
    Owner,
    Unknown,
    Tasks,
}
