namespace Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.FunctionCodes;

/// <summary>
/// Disable codes sit at 12 and 13, each offset by 12 from its relay code.
/// </summary>
public enum V1000FunctionCode
{
    Relay1 = 0,
    Relay2 = 1,
    DisableRelay1 = 12,
    DisableRelay2 = 13
}
