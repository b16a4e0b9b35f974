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
    // Names the callers (021, 023, 024) use; no file gives their values, so the compiler numbers them.
    ERTReader,
    DbPreIndexRequested,
    DbPreIndex,
    DbDownloader,
    DbIndex,
    TaskAccess,
    HID,
    UnitConfiguration,
    Download,
    UpdateMapping,
    CredentialRefresh,
    Firmware,
    FirmwareUploader,
    Authenticator,
    UpdateBoardMapping,
    AccessManager,
    SyncComplete,
    DoorSchedules,
    RS485,
    Unknown,
    Fake1,
    Fake2,
    Fake3,
    Events,
    Peripheral,
    NoGoMode,
    UpdateIoConfiguration,
    ConfigureDatabase,
    ConfigureZone,
    ConfigureElevator,
    PCMaintenance,
    Matrix,
    Door,
    NoticeManager,
    PullRead,
    HttpMonitor,
    IOLinkers,
    DBPreIndex,
    EverythingNoDownload,
    DatabaseRebuild,
    Everything,
    // Names the callers use for the tasks above.
    // The connection-info restart: the task that reads CommCfg and CommHosts.
    MyKong = CommTask,
    Identification = Ident,
    Communication = CommTask,
    IOLinkerTask = IOLinker,
    PostAccessProcessor = Pap,
}
