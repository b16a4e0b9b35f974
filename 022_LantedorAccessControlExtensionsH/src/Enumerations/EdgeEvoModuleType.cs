using System;

namespace Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;

/// <summary>
/// Flags enum, so values must stay single bits; 0x8 is not used, and a combined value can report
/// several module types at once.
/// </summary>
[Flags]
public enum EdgeEvoModuleType
{
    // Missing type
    None = 0,

    // Unsupported type returned by edgeevo API
    Unknown = 0x1,

    EDM = 0x2,

    EIM = 0x4,

    ELM = 0x10,

    EVM = 0x20,

    EWM = 0x40,
    // Members the drivers (021, 023, 024) use that this version of the enum lacked.
    Beeper = 128,
    Door = 256,
    Edm = 512,
    Elevator = 1024,
    Elm = 2048,
    EvoLocalIO = 4096,
    Input = 8192,
    Ism = 16384,
    Oio = 32768,
    Primary = 65536,
    Reader = 131072,
    Wiegand = 262144,
}
