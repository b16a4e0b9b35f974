// Stand-in for the host platform's video enumerations: a transformation applied when rendering.
namespace Lantedor.VideoSurveillance.Common.Enumerations
{
    public enum RenderingTransformation
    {
        None = 0,
        RotationCw90,
        RotationCw180,
        RotationCw270,
    }
}
