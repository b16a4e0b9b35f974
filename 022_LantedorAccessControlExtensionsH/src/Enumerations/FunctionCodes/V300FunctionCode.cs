namespace Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.FunctionCodes;

/// <summary>
/// Relay codes are zero-based, so RelayNN is NN minus 1; each disable code is the relay code plus
/// 108, for example Relay12 11 and DisableRelay12 119.
/// </summary>
public enum V300FunctionCode
{
    Relay01 = 0,
    Relay02 = 1,
    Relay03 = 2,
    Relay04 = 3,
    Relay05 = 4,
    Relay06 = 5,
    Relay07 = 6,
    Relay08 = 7,
    Relay09 = 8,
    Relay10 = 9,
    Relay11 = 10,
    Relay12 = 11,

    DisableRelay01 = 108,
    DisableRelay02 = 109,
    DisableRelay03 = 110,
    DisableRelay04 = 111,
    DisableRelay05 = 112,
    DisableRelay06 = 113,
    DisableRelay07 = 114,
    DisableRelay08 = 115,
    DisableRelay09 = 116,
    DisableRelay10 = 117,
    DisableRelay11 = 118,
    DisableRelay12 = 119
}
