// Stand-in for the platform SDK's PTZ commands (Lantedor.Sdk.PtzCommandType).

namespace Lantedor.Sdk
{
    public enum PtzCommandType
    {
        StartPanTilt,
        StopPanTilt,
        StartZoom,
        StopZoom,
        GoToPreset,
        SavePreset,
        GoHome
    }
}
