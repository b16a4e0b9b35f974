// Stand-in for the host platform's validation of e-mail address lists (Lantedor.Platform.Common.Core.Email.EmailValidationRule).
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;

namespace Lantedor.Platform.Common.Core.Email
{
    public static class EmailValidationRule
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
