// Stand-in for the host platform's display status of a visitor (from its access state, credential and expiration).
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum VisitorStatus
    {
        None,
        Active,
        Disabled,
        DateExpired,
        Invalid,
        InvalidCredential,
        NoCredential,
    }
}
