namespace Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;

/// <summary>
/// Starts at 1, so a default zero value matches no member.
/// </summary>
public enum MemoryType
{
    ROM = 1,
    EEPROM = 2,
    RAM = 3,
    // Members the drivers (021, 023, 024) use that this version of the enum lacked.
    Eeprom = 4,
    Flash = 5,
    Hardware = 6,
    Volatile = 7,
}
