// Stand-in for the platform's rendering transformation (dewarping, rotation) (Lantedor.VideoSurveillance.Common.Enumerations.IRenderingTransformationData).

namespace Lantedor.VideoSurveillance.Common.Enumerations
{
    public interface IRenderingTransformationData
    {
    }
}
