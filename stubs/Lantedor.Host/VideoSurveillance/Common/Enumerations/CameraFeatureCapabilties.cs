// Stand-in for the host platform's camera capabilities a feature check asks about (the one 034 asks for).
namespace Lantedor.VideoSurveillance.Common.Enumerations
{
    public enum CameraFeatureCapabilties
    {
        ConfigureCameraIcon,
        PtzCapabilities,
    }
}
