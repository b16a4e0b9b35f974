// Stand-in for the host platform's states of a unit's firmware against the recommended one (the client converts
// the stored number to this type).
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum RecommendedFirmwareStatus
    {
        Unknown = 0
    }
}
