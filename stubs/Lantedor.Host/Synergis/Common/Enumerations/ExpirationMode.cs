// Stand-in for the host platform's way a cardholder's or visitor's access expires.
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum ExpirationMode
    {
        Unspecified,
        Immediate,
        OnDateTime,
        WithinTimePeriod,
        UponFirstUse,
    }
}
