namespace Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;

/// <summary>
/// Members have no explicit values, so each takes its declaration index; inserting or reordering
/// entries shifts every later value, including Unknown.
/// </summary>
public enum ConfigurationFile
{
    IdentDB,
    AccessDB,
    NewIdentDB,
    NewAccessDB,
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
    IoLinkerRules,
    KeyPadFile,
    MsgPriority,
    PinReaders,
    Readers,
    Schedules,
    Heartbeat,
    Owner,
    Unknown,
    Tasks,

    // Names the drivers (021, 023, 024) use for the same and further files.
    CfgFile,
    EtcConfdHostname,
    InternalID,
    RequestedAccessFile,
    RequestedIdentFile,
    TaskFile,
    // The same files under the names CfgFile's ids and the drivers give them.
    Ident = IdentDB,
    IdentFile = IdentDB,
    Access = AccessDB,
    AccessFile = AccessDB,
    NewIdent = NewIdentDB,
    NewAccess = NewAccessDB,
    CardSetDB = CardSets,
    CardSetFile = CardSets,
    FormatParsFile = Fmts,
    TempFile = Fmts,
    Keypads = KeyPadFile,
    Schedule_Config = Schedules,
    EventSchedulesFile = Schedules,
    Holiday_Config = Holidays,
    TimeHolidays = Holidays,
}
