/*
 * Declares five values, each under a one-letter and a long name with RequiredValue set, so
 * ArgumentAttributeFinder pairs all five with their attributes; none sets IsDefault, so each keeps
 * the false default.
 */
using TelroTo.Common.Helpers;

namespace TelroTo.Common.Attributes
{
    public class SelfUpdaterArguments: Arguments
    {
        [Arguments(Names = new[] { "l", "location" }, RequiredValue = true)]
        public string InstallerLocation { get; set; }
        
        [Arguments(Names = new[] { "a", "arguments" }, RequiredValue = true)]
        public string InstallerArguments { get; set; }
        
        [Arguments(Names = new[] { "x", "executablePath" }, RequiredValue = true)]
        public string ExecutablePath { get; set; }
        
        [Arguments(Names = new[] { "s", "service" }, RequiredValue = true)]
        public string ServiceName { get; set; }
        
        [Arguments(Names = new[] { "n", "applicationName" }, RequiredValue = true)]
        public string ApplicationName { get; set; }
    }
}
