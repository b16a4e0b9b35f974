// Stand-in for the host platform's password rules of the system: minimum length and minimum counts of each kind of character (Lantedor.Platform.Interfaces.Security.PasswordComplexitySettings).
namespace Lantedor.Platform.Interfaces.Security
{
    public class PasswordComplexitySettings
    {
        public int MinimumLength { get; set; }
    
        public int MinimumUppercaseCount { get; set; }
    
        public int MinimumLowercaseCount { get; set; }
    
        public int MinimumDigitCount { get; set; }
    
        public int MinimumSpecialCount { get; set; }
    }
}
