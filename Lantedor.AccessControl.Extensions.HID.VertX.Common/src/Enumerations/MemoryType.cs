namespace Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;

/// <summary>
/// Starts at 1, so a default zero value matches no member.
/// </summary>
public enum MemoryType
{
    ROM = 1,
    EEPROM = 2,
    RAM = 3,
    // Names the callers (021, 023, 024) use; no file gives their values, so the compiler numbers them.
    Volatile,
    Flash,
    Hardware,
}
