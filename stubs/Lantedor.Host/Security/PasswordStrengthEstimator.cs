// Stand-in for the host platform's password strength estimate: the bits of a password drawn from the character
// classes it uses, less what it shares with the user's own inputs (names, account), on the scale VeryWeak..VeryStrong.
// The bit bounds of the scale are the stand-in's own.
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Security.PasswordStrengthEstimation;

namespace Lantedor.Security
{
    public static class PasswordStrengthEstimator
    {
        /// <summary>The strength of the password; Undefined for none.</summary>
        public static PasswordStrength MatchPasswordStrength(string password, IEnumerable<string> userInputs)
        {
            if (password == null)
                return PasswordStrength.Undefined;

            var checkedPassword = password;
            foreach (var input in userInputs ?? Enumerable.Empty<string>())
            {
                if (!string.IsNullOrEmpty(input))
                    checkedPassword = checkedPassword.Replace(input, string.Empty);
            }

            var pool = (checkedPassword.Any(char.IsLower) ? 26 : 0)
                       + (checkedPassword.Any(char.IsUpper) ? 26 : 0)
                       + (checkedPassword.Any(char.IsDigit) ? 10 : 0)
                       + (checkedPassword.Any(c => !char.IsLetterOrDigit(c)) ? 33 : 0);
            var bits = pool == 0 ? 0 : checkedPassword.Distinct().Count() * Math.Log(pool, 2);

            if (bits < 28) return PasswordStrength.VeryWeak;
            if (bits < 36) return PasswordStrength.Weak;
            if (bits < 60) return PasswordStrength.Medium;
            if (bits < 128) return PasswordStrength.Strong;
            return PasswordStrength.VeryStrong;
        }
    }
}
