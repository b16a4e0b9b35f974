// Stand-in for the host platform's kinds of secure communication with a unit.
namespace Lantedor.VideoSurveillance.Common.Enumerations
{
    public enum SecureCommunicationType
    {
        None,
        SecureCommunicationTypeRestricted
    }
}
