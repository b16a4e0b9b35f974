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
}
