namespace Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.FunctionCodes;

/// <summary>
/// Disable codes are the relay code plus 96, for example Relay2 1 and DisableRelay2 97.
/// </summary>
public enum V200FunctionCode
{
    Relay1 = 0,
    Relay2 = 1,

    // relays state are clear in V200
    DisableRelay1 = 96,
    DisableRelay2 = 97,
}
