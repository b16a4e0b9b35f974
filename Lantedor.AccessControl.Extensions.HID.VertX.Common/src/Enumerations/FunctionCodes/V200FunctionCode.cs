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
    // Names the callers (021, 023, 024) use; no file gives their values, so the compiler numbers them.
    OUTPUT0,
    OUTPUT1,
    Relay200,
    Relay201,
    // Values given by the comments beside their caller (DeviceIdTranslation.ConvertOutputToDisableCode).
    AUXOUT_STRIKE = 0,
    AUXOUT_SIREN = 1,
}
