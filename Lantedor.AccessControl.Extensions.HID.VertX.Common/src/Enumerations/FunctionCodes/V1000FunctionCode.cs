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
    // Names the callers (021, 023, 024) use; no file gives their values, so the compiler numbers them.
    Relay0,
    // Values given by the comments beside their caller (DeviceIdTranslation.ConvertOutputToDisableCode).
    AUX_OUT_1_ON = 0,
    AUX_OUT_2_ON = 1,
}
