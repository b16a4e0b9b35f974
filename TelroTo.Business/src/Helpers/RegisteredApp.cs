/*
 * Wraps one installed-program entry (display name, version, uninstall command) and classifies it
 * by matching the name against anchored, case-insensitive version patterns. The uninstall GUID is
 * cut out of the uninstall command once, at construction, while the name tests and the version
 * comparison run again on each call.
 */
using System;
using System.Text.RegularExpressions;

namespace TelroTo.Business.Helpers
{
    public class RegisteredApp
    {
        /// <summary>
        /// Each pattern is anchored at both ends and allows one or two digits per version part, so
        /// a name ending in "Client 5.10" matches while "Client 5.10.1" or any trailing text does
        /// not.
        /// </summary>
        public const string REGEX_OMNICAST_CLIENT = @"^Lantedor Omnicast Client \d{1,2}\.\d{1,2}$";
        public const string REGEX_OMNICAST_SERVER = @"^Lantedor Omnicast Server \d{1,2}\.\d{1,2}$";
        //HACK: Workaround - Omnicast Compatibility Package is detected by our agent as SC server
        public const string REGEX_OMNICAST_COMPATIBILITY_PACK = @"^Lantedor Omnicast \d{1,2}\.\d{1,2} Compatibility Package$";
        public const string REGEX_SECURITY_CENTER_MINOR = @"^Lantedor Security Center \d{1,2}\.\d{1,2}$";
        public const string REGEX_SECURITY_CENTER_SDK = @"^Lantedor Security Center \d{1,2}\.\d{1,2} SDK$";


        public string DisplayName { get; private set; }
        public string DisplayVersion { get; private set; }

        /// <summary>
        /// Evaluated on every access; a null DisplayName makes Regex.IsMatch throw
        /// ArgumentNullException.
        /// </summary>
        public bool IsOmnicast => Regex.IsMatch(DisplayName, REGEX_OMNICAST_CLIENT, RegexOptions.IgnoreCase) ||
                                  Regex.IsMatch(DisplayName, REGEX_OMNICAST_SERVER, RegexOptions.IgnoreCase);

        public bool IsSecurityCenter => Regex.IsMatch(DisplayName, REGEX_SECURITY_CENTER_MINOR, RegexOptions.IgnoreCase) ||
                                        Regex.IsMatch(DisplayName, REGEX_SECURITY_CENTER_SDK, RegexOptions.IgnoreCase);

        public bool IsCompatibilityPack => Regex.IsMatch(DisplayName, REGEX_OMNICAST_COMPATIBILITY_PACK, RegexOptions.IgnoreCase);

        public string UninstallGuid { get; set; }

        public RegisteredApp(string displayName, string uninstallString, string displayVersion)
        {
            DisplayName = displayName;
            // A null or empty uninstall command gives an empty UninstallGuid rather than null,
            // until the public setter changes it.
            UninstallGuid = string.IsNullOrEmpty(uninstallString) ? string.Empty : ExtractGuidFromUninstallString(uninstallString);
            DisplayVersion = displayVersion;
        }

        public int CompareVersionTo(string version)
        {
            // Both strings go through the Version constructor, so null or non-numeric text throws
            // instead of comparing; the result is negative, zero or positive as DisplayVersion is
            // lower, equal or higher.
            return new Version(DisplayVersion).CompareTo(new Version(version));
        }

        public bool IsSameApp(string appMatchRegex)
        {
            return Regex.IsMatch(DisplayName, appMatchRegex, RegexOptions.IgnoreCase);
        }

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public override string ToString()
        {
            return $"{DisplayName}, {DisplayVersion}, {UninstallGuid}";
        }

        /// <summary>
        /// Takes the 36 characters after the first "{", e.g. "MsiExec.exe /X{XXXXXXXX-...}" yields
        /// the bare GUID without braces. With no "{", or fewer than 36 characters after it, an empty
        /// string is returned.
        /// </summary>
        private string ExtractGuidFromUninstallString(string uninstallString)
        {
            var uninstallGuidPattern = uninstallString;
            // Adding 1 turns the not-found result of -1 into 0, which is what the next check
            // tests; a brace at index 0 gives 1 and is accepted.
            var start = uninstallGuidPattern.IndexOf("{", StringComparison.InvariantCultureIgnoreCase) + 1;
            if (start == 0 || start + 36 > uninstallGuidPattern.Length)
                return string.Empty;
            return uninstallGuidPattern.Substring(start, 36);
        }
    }
}
