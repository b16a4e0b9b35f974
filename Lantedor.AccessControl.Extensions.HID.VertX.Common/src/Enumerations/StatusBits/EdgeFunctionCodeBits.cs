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
    // Names the callers (021, 023, 024) use; no file gives their values, so the compiler numbers them.
    Output0,
    Output1,
    DriveLock,
    AuxRelay,
    SoundBuzzer,
    LedControl,
}
