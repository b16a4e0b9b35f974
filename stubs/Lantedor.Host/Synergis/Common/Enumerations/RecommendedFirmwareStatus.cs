// Stand-in for the host platform's status of a unit's firmware against the recommended one.

namespace Lantedor.Synergis.Common.Enumerations
{
    public enum RecommendedFirmwareStatus
    {
        Unknown = 0,
        Recommended,
        Supported,
        DeprecatedWarningIcon,
        Deprecated,
        HardCodedInvalid,
        RecommendationFound,
        NoRecommendedFirmwareFound,
    }
}
