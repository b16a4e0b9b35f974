/*
 * Wraps a release name in parentheses, "Beta" giving "(Beta)"; blank input gives an empty string.
 */
namespace TelroTo.Common.Helpers
{
    public static class VersionHelper
    {
        public static string GetProductReleaseFriendlyName(string productReleaseName)
        {
            return string.IsNullOrWhiteSpace(productReleaseName) ? string.Empty : $"({productReleaseName})";
        }
    }
}
