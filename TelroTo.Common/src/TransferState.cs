/*
 * Transfer states with fixed values; Cancelled, not Idle, is 0 and so the default.
 */
namespace TelroTo.Common
{
    public enum TransferState
    {
        Cancelled = 0,
        Completed = 1,
        Idle = 2,
        InProgress = 3,
        Error = 4,
        Suspended = 5,
        TransientError = 6
    }
}
