// Stand-in for the platform's source of stream security information (Lantedor.VideoSurveillance.StreamProvider.Security.SecurityInformationSource).

namespace Lantedor.VideoSurveillance.StreamProvider.Security
{
    public class SecurityInformationSource
    {
    }
}
