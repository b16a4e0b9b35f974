// Stand-in for the host platform's check of a new password (typed twice) against the system's password rules (Lantedor.Platform.Interfaces.Security.PasswordValidator).
using System;
using System.Linq;

namespace Lantedor.Platform.Interfaces.Security
{
    public class PasswordValidator
    {
        private PasswordComplexitySettings m_settings = new PasswordComplexitySettings();
    
        public bool AllowEmptyPassword { get; set; }
    
        public void Initialize(PasswordComplexitySettings settings)
        {
            m_settings = settings ?? new PasswordComplexitySettings();
        }
    
        /// <summary>Whether the password is acceptable; otherwise the first rule it breaks is in the message.</summary>
        public bool ValidatePassword(string password, string confirmation, out string warningMessage)
        {
            password = password ?? string.Empty;
            warningMessage = null;
            if (!string.Equals(password, confirmation ?? string.Empty, StringComparison.Ordinal))
                warningMessage = "The passwords do not match.";
            else if (password.Length == 0)
                warningMessage = AllowEmptyPassword ? null : "The password cannot be empty.";
            else if (password.Length < m_settings.MinimumLength)
                warningMessage = $"The password needs at least {m_settings.MinimumLength} characters.";
            else if (password.Count(char.IsUpper) < m_settings.MinimumUppercaseCount)
                warningMessage = $"The password needs at least {m_settings.MinimumUppercaseCount} uppercase letters.";
            else if (password.Count(char.IsLower) < m_settings.MinimumLowercaseCount)
                warningMessage = $"The password needs at least {m_settings.MinimumLowercaseCount} lowercase letters.";
            else if (password.Count(char.IsDigit) < m_settings.MinimumDigitCount)
                warningMessage = $"The password needs at least {m_settings.MinimumDigitCount} digits.";
            else if (password.Count(c => !char.IsLetterOrDigit(c)) < m_settings.MinimumSpecialCount)
                warningMessage = $"The password needs at least {m_settings.MinimumSpecialCount} special characters.";
            return warningMessage == null;
        }
    }
}
