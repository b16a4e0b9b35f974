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

    EWM = 0x40
}
