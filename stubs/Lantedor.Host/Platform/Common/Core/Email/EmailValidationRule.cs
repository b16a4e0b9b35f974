// Stand-in for the host platform's validation of e-mail address lists (Lantedor.Platform.Common.Core.Email.EmailValidationRule).
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Mail;
using System.Windows.Controls;

namespace Lantedor.Platform.Common.Core.Email
{
    public class EmailValidationRule : ValidationRule
    {
        private static readonly char[] s_separators = { ';', ',', ' ', '\t', '\r', '\n' };

        /// <summary>The well-formed addresses of a list separated by semicolons, commas or white space, in order, each once.</summary>
        public static IEnumerable<string> GetValidEmails(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return Enumerable.Empty<string>();
            return text.Split(s_separators, System.StringSplitOptions.RemoveEmptyEntries)
                .Where(IsValidEmail)
                .Distinct(System.StringComparer.OrdinalIgnoreCase)
                .ToList();
        }

        /// <summary>Valid when every address of the list is well formed.</summary>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var text = value as string ?? string.Empty;
            var invalid = text.Split(s_separators, System.StringSplitOptions.RemoveEmptyEntries).FirstOrDefault(address => !IsValidEmail(address));
            return invalid == null ? ValidationResult.ValidResult : new ValidationResult(false, invalid);
        }

        private static bool IsValidEmail(string address)
        {
            try
            {
                var parsed = new MailAddress(address);
                return parsed.Address == address && parsed.Host.Contains(".");
            }
            catch (System.FormatException)
            {
                return false;
            }
        }
    }
}
