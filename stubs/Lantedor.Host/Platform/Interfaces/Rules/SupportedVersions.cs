// Stand-in for the host's table of rule definition versions: only version 0 (the current one) exists.
namespace Lantedor.Platform.Interfaces.Rules
{
    public static class SupportedVersions
    {
        public const int CurrentRuleVersion = 0;

        public static bool IsSupportedRuleVersion(int version) => version == CurrentRuleVersion;
    }
}
