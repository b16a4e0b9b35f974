// Stand-in for the host platform's expiration state of a licence, subscription or certificate (Lantedor.Synergis.Common.Enumerations.ExpirationStatus).
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum ExpirationStatus
    {
        NotApplicable,
        Normal,
        Active,
        Warning,
        AboutToExpire,
        Expiring,
        Expired,
        ExpiredOrNotEnrolled
    }
}
