using Lantedor.Obfuscation;

namespace Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;

[DontRenameEnumerationMembers]
public enum GatewayTask
{
    // Misc tasks that are defined in Gateway firmware v2.10
    Ident = 1,
    Access = 2,
    RS485_0 = 3,
    RS485_1 = 4,
    IOLinker = 5,
    EventLogger = 6,
    LocalIO = 7,
    CommTask = 9,
    SndrTask = 10,
    RcvrTask = 11,

    // tasks defined only >= FW 2.30
    SSH = 20,
    Telnet = 21,
    FTP = 22,

    // tasks defined only >= FW 2.60
    Pap = 101,
    /// <summary>
    /// Monitor and All sit below Pap numerically; values are fixed explicitly, so declaration order
    /// does not matter here.
    /// </summary>
    Monitor = 98,
    All = 99,

    // fake tasks
    FakeTask_DbPreIndex = 2048,
    FakeTask_NewElevatorFW = 2049,
    FakeTask_ReadersChanged = 2050,
    // Members the drivers (021, 023, 024) use that this version of the enum lacked.
    AccessManager = 2051,
    Authenticator = 2052,
    Commtask = 2053,
    Communication = 2054,
    ConfigureDatabase = 2055,
    ConfigureElevator = 2056,
    ConfigureZone = 2057,
    CredentialRefresh = 2058,
    DBPreIndex = 2059,
    DatabaseRebuild = 2060,
    DbDownloader = 2061,
    DbIndex = 2062,
    DbPreIndex = 2063,
    DbPreIndexRequested = 2064,
    Door = 2065,
    DoorSchedules = 2066,
    Download = 2067,
    ERTReader = 2068,
    Events = 2069,
    Everything = 2070,
    EverythingNoDownload = 2071,
    Fake1 = 2072,
    Fake2 = 2073,
    Fake3 = 2074,
    Firmware = 2075,
    FirmwareUploader = 2076,
    HID = 2077,
    HttpMonitor = 2078,
    IOLinkerTask = 2079,
    IOLinkers = 2080,
    Identification = 2081,
    Matrix = 2082,
    MyKong = 2083,
    NoGoMode = 2084,
    NoticeManager = 2085,
    PCMaintenance = 2086,
    Peripheral = 2087,
    PostAccessProcessor = 2088,
    PullRead = 2089,
    RS485 = 2090,
    SyncComplete = 2091,
    TaskAccess = 2092,
    UnitConfiguration = 2093,
    Unknown = 2094,
    UpdateBoardMapping = 2095,
    UpdateIoConfiguration = 2096,
    UpdateMapping = 2097,
    rs485_0 = 2098,
    rs485_1 = 2099,
}
