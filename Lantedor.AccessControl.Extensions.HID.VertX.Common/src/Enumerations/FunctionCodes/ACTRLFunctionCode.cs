namespace Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.FunctionCodes;

/// <summary>
/// Function codes of the ACTRL board's outputs. No file gives their values: the compiler numbers them.
/// </summary>
public enum ACTRLFunctionCode
{
    OUTPUT0,
}
