// Stand-in for the host platform's alarm acknowledgement kind (Lantedor.Sentinel.Common.Enumerations.AckReason).
namespace Lantedor.Sentinel.Common.Enumerations
{
    public enum AckReason
    {
        AckAlarm,
        NonAckAlarm,
    }
}
