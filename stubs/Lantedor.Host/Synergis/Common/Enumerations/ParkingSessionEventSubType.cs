// Stand-in for the host platform's parking session event reasons (Lantedor.Synergis.Common.Enumerations.ParkingSessionEventSubType).
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum ParkingSessionEventSubType
    {
        None,
        UserExit,
        SystemExit,
        BackendExit,
        BackendExitCanceled,
        BackendExitOrphan,
        ForcedExit,
        ForcedExitOrphan,
        UserPayment,
        SystemPayment,
        EscapeReasonPayment,
        GraceTimeoutTriggered,
        MaximumCycleTimeTriggered,
        SessionTimeoutTriggered,
        SessionExpired,
        SessionVoided,
        OnlineResolution,
        OfflineResolution,
    }
}
