namespace Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.StatusBits;

/// <summary>
/// Values match the door 1 codes of V2000FunctionCode and V100FunctionCode.
/// </summary>
public enum EdgeFunctionCodeBits
{
    Strike1 = 0,
    Aux1 = 1,
    Door1AccessMode = 6,
    GrantAccessReader1 = 7,
    DenyAccessReader1 = 8,
    Reader1RequestPin = 9,
    Door1HeldDoor = 10,
    Door1ForcedDoor = 11,
    // Members the drivers (021, 023, 024) use that this version of the enum lacked.
    AuxRelay = 12,
    DriveLock = 13,
    LedControl = 14,
    Output0 = 15,
    Output1 = 16,
    SoundBuzzer = 17,
}
