namespace Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.FunctionCodes;

/// <summary>
/// Disable codes sit at 12 and 13, each offset by 12 from its relay code.
/// </summary>
public enum V1000FunctionCode
{
    Relay1 = 0,
    Relay2 = 1,
    DisableRelay1 = 12,
    DisableRelay2 = 13,
    // Members the drivers (021, 023, 024) use that this version of the enum lacked.
    AUX_OUT_1_ON = 14,
    AUX_OUT_2_ON = 15,
    Relay0 = 16,
}
