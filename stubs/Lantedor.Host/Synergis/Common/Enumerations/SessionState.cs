// Stand-in for the host platform's parking session state (Lantedor.Synergis.Common.Enumerations.SessionState).
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum SessionState
    {
        All,
        Active,
        InPayment,
        Closing,
        InViolation,
        Timeout,
    }
}
