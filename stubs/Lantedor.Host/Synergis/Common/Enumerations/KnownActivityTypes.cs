// Stand-in for the host platform's kinds of activity trail entries.
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum KnownActivityTypes
    {
        UpdateUnitCertificate,
        NetworkLoaded,
        NetworkSaved
    }
}
