/*
 * Checks a WPF input value as a user name, which is an optional domain prefix such as "corp\" or
 * the local ".\" prefix followed by a name of 1 to 20 letters, digits, dots, underscores or
 * hyphens.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.RemoteBrowser.IO
{
    public class UsernameValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string noDomain = @"(\.\\)?";
            string hasDomain = @"([a-zA-Z0-9][a-zA-Z0-9.-]+\\)?";
            string validName = @"([a-zA-Z0-9._-]{1,20})";

            var regex = new Regex($"^{hasDomain}{noDomain}{validName}$");

            if ((!String.IsNullOrEmpty(value as String)) && (!regex.IsMatch((value as string).ToLowerInvariant())))
            {
                return new ValidationResult(false, "Please enter a valid username.");
            }
            return new ValidationResult(true, null);
        }
    }
}
