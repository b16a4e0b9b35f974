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
    // Names the callers use; no file gives their values. Single bits after the existing ones, as the flags rule above asks.
    Primary = 0x80,
    Door = 0x100,
    Input = 0x200,
    Elevator = 0x400,
    Reader = 0x800,
    Wiegand = 0x1000,
    Beeper = 0x2000,
    EvoLocalIO = 0x4000,
    Ism = 0x8000,
    Oio = 0x10000,
}
