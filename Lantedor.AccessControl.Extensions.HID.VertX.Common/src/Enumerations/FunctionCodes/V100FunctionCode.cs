namespace Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.FunctionCodes;
/// <summary>
/// Function codes used to activate relays on VertX 1000 and 2000
/// </summary>
public enum V100FunctionCode
{
    /// <summary>
    /// Door 2 codes equal the door 1 code plus 0x10, for example Aux1Relay 0x01 and Aux2Relay 0x11.
    /// </summary>
    Door1StrikeRelay = 0x00,
    Aux1Relay = 0x01,
    GreenLedReader1 = 0x02,
    HoldDataLineReader1 = 0x05,
    Door1AccessMode = 0x06,
    GrantAccessReader1 = 0x07,
    DenyAccessReader1 = 0x08,
    Reader1RequestPin = 0x09,
    Door1HeldDoor = 0x0A,
    Door1ForcedDoor = 0x0B,

    /// <summary>
    /// Same layout as door 1, shifted by 0x10.
    /// </summary>
    Door2StrikeRelay = 0x10,
    Aux2Relay = 0x11,
    GreenLedReader2 = 0x12,
    HoldDataLineReader2 = 0x15,
    Door2AccessMode = 0x16,
    GrantAccessReader2 = 0x17,
    DenyAccessReader2 = 0x18,
    Reader2RequestPin = 0x19,
    Door2HeldDoor = 0x1A,
    Door2ForcedDoor = 0x1B,

    /// <summary>
    /// Disable Door1StrikeRelay and clear its state
    /// </summary>
    DisableDoor1StrikeRelay = 0xA0,

    /// <summary>
    /// Disable Door2StrikeRelay and clear its state
    /// </summary>
    DisableDoor2StrikeRelay = 0xA1,

    /// <summary>
    /// Disable Aux1Relay and clear its state
    /// </summary>
    DisableAux1Relay = 0xA2,

    /// <summary>
    /// Disable Aux2Relay and clear its state
    /// </summary>
    DisableAux2Relay = 0xA3,
    // Names the callers (021, 023, 024) use; no file gives their values, so the compiler numbers them.
    DoorForced,
    DoorHeldOpen,
    Output1,
    Output2,
    ReaderPosition1LEDStatus,
    ReaderPosition2LEDStatus,
    HoldData1Code,
    HoldData2Code,
    ReaderDevice1BuzzerOff,
    ReaderDevice2BuzzerOff,
    Deny1AccessCode,
    Deny2AccessCode,
    OUTPUT0,
    OUTPUT16,
    OUTPUT1,
    OUTPUT17,
    DriveLock100,
    AuxRelay101,
    DriveLock110,
    AuxRelay111,
    // Values given by the comments beside their caller (DeviceIdTranslation.ConvertOutputToDisableCode).
    V100_FWD_STRIKE_ON = 0,
    V100_SIREN_ON = 1,
    V100_FWD_STRIKE_ON2 = 16,
    V100_SIREN_ON2 = 17,
}
