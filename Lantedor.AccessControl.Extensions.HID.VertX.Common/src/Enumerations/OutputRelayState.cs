namespace Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;

/// <summary>
/// VertX Gateway Output Relay state
/// </summary>
public enum OutputRelayState
{
    /// <summary>
    /// Off
    /// </summary>
    Off = 0,

    /// <summary>
    /// On
    /// </summary>
    On = 1,

    /// <summary>
    /// Timed on
    /// </summary>
    TimedOn = 2
}
