// Stand-in for the host platform's intrusion-detection enumerations: whether an intrusion input is bypassed.
namespace Lantedor.IntrusionDetection.Common.Enumerations
{
    public enum BypassedState
    {
        Inactive,
        Active,
        Bypass,
    }
}
