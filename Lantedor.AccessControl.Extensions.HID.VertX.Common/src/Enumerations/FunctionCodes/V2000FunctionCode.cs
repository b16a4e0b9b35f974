namespace Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.FunctionCodes;

/// <summary>
/// Door 2 codes are door 1 codes plus 16, for example Strike1 0 and Strike2 16; the disable codes
/// match V100FunctionCode.
/// </summary>
public enum V2000FunctionCode
{
    Strike1 = 0,
    Aux1 = 1,
    Door1AccessMode = 6,
    GrantAccessReader1 = 7,
    DenyAccessReader1 = 8,
    Reader1RequestPin = 9,
    Door1ForcedDoor = 11,
    Strike2 = 16,
    Aux2 = 17,
    Door2AccessMode = 22,
    GrantAccessReader2 = 23,
    DenyAccessReader2 = 24,
    Reader2RequestPin = 25,
    Door2ForcedDoor = 27,

    /// <summary>
    /// Disable Strike1Relay and clear its state
    /// </summary>
    DisableStrike1Relay = 0xA0,

    /// <summary>
    /// Disable Strike2Relay and clear its state
    /// </summary>
    DisableStrike2Relay = 0xA1,

    /// <summary>
    /// Disable Aux1Relay and clear its state
    /// </summary>
    DisableAux1Relay = 0xA2,

    /// <summary>
    /// Disable Aux2Relay and clear its state
    /// </summary>
    DisableAux2Relay = 0xA3,
    // Names the callers (021, 023, 024) use; no file gives their values, so the compiler numbers them.
    Output1,
    Output2,
    OUTPUT0,
    OUTPUT16,
    OUTPUT1,
    OUTPUT17,
    DriveLock200,
    AuxRelay201,
    DriveLock210,
    AuxRelay211,
    // Values given by the comments beside their caller (DeviceIdTranslation.ConvertOutputToDisableCode).
    V2000_FWD_STRIKE_ON = 0,
    V2000_SIREN_ON = 1,
    V2000_FWD_STRIKE_ON2 = 16,
    V2000_SIREN_ON2 = 17,
}
