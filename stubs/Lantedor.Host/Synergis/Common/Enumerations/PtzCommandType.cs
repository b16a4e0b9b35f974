// Stand-in for the platform's PTZ commands (same names as the SDK's) (Lantedor.Synergis.Common.Enumerations.PtzCommandType).

namespace Lantedor.Synergis.Common.Enumerations
{
    public enum PtzCommandType
    {
        StartPanTilt,
        StopPanTilt,
        StartZoom,
        StopZoom,
        GoToPreset,
        SavePreset,
        GoHome,
        GetCurrentPosition,
    }
}
