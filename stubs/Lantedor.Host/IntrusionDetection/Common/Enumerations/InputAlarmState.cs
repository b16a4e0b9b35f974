// Stand-in for the host platform's intrusion-detection enumerations: whether an intrusion input is in alarm.
namespace Lantedor.IntrusionDetection.Common.Enumerations
{
    public enum InputAlarmState
    {
        Inactive,
        Active,
    }
}
