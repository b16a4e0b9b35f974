/*
 * Masks sensitive text for logs in three ways: replacing a whole value with a keyed SHA-256 hex
 * digest, replacing each %%-delimited span in a message with the digest of its content, or cutting
 * a text off at the first occurrence of any listed secret. All digests go through EncryptSha256,
 * which appends the constant KEY before hashing. The same input therefore always yields the same
 * 64-character digest, so entries can be correlated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace TelroTo.Common.Helpers
{
    public class DataObfuscator : IDataObfuscator
    {
        private const string KEY = "<OBFUSCATION_KEY>";

        public string ObfuscateString(string data)
        {
            // Null, empty and whitespace-only input all come back as an empty string rather than a
            // digest.
            if (string.IsNullOrWhiteSpace(data))
            {
                return string.Empty;
            }

            return EncryptSha256(data, KEY);
        }

        //Obfuscate the data for log files who contain the mark '%%'
        public string ObfuscateLogsWithMarks(string data)
        {
            try
            {
                string pattern = "(?<!%)%%(?!%)"; // We want to avoid substring inside '%%%%'

                // Each pass replaces the first lone %% pair. For example, "user %%bob%% ok" gives
                // i=5 and j=10 and becomes "user <64 hex chars> ok". The hex digest contains no %,
                // so the next pass finds the next pair.
                while (Regex.IsMatch(data, pattern))
                {
                    int i = Regex.Match(data, pattern).Index;
                    int j = data.IndexOf("%%", i + 2, StringComparison.Ordinal);

                    // There is no closing %%, so we abort
                    if (j == -1)
                    {
                        break;
                    }

                    string str = data.Substring(i + 2);
                    str = str.Substring(0, str.IndexOf("%%", StringComparison.Ordinal));

                    // An empty pair is rewritten as "%%%%", which the look-around pattern no
                    // longer matches, so the loop cannot keep finding it.
                    str = (str != string.Empty ? EncryptSha256(str, KEY) : "%%%%");

                    data = data.Remove(i, j - i + 2);
                    data = data.Insert(i, str);
                }
                return data;
            }
            catch (Exception)
            {
                // Any exception, including the ArgumentNullException Regex throws for null data,
                // returns the input as it stood, possibly partly rewritten.
                return data;
            }
        }

        public static string ObfuscateDataAfterFirstOccurence(string plainText, IEnumerable<string> stringsToHide)
        {
            if (string.IsNullOrWhiteSpace(plainText))
                return plainText;

            try
            {
                var obfuscatedText = plainText;

                //Get the first occurrence of the data to change.
                int firstOccurence = -1;
                foreach (string dataToHide in stringsToHide)
                {
                    if (!string.IsNullOrWhiteSpace(dataToHide))
                    {
                        // IndexOf(string) here is culture-sensitive. Every non-blank candidate is
                        // searched, and the smallest index found is kept.
                        int index = obfuscatedText.IndexOf(dataToHide);
                        if (index != -1) // Means it was found
                        {
                            firstOccurence = firstOccurence == -1 ? index : Math.Min(index, firstOccurence);
                        }
                    }
                }

                if (firstOccurence != -1)
                {
                    obfuscatedText = obfuscatedText.Substring(0, firstOccurence) + "***** OBFUSCATED DATA *****";
                }

                return obfuscatedText;
            }
            catch (Exception)              
            {
                // On any failure, such as a null stringsToHide, none of the original text is
                // returned.
                return "***** OBFUSCATED DATA *****";
            }
        }

        private static string EncryptSha256(string data, string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException(key);
            }
            var toHash = data + key;
            var managed = new SHA256Managed();
            var builder = new StringBuilder();
            // Hashes the UTF-8 bytes of data followed by key and writes each byte as two lowercase
            // hex digits, giving 64 characters.
            foreach (var num in managed.ComputeHash(Encoding.UTF8.GetBytes(toHash), 0, Encoding.UTF8.GetByteCount(toHash)))
            {
                builder.Append(num.ToString("x2"));
            }
            return builder.ToString();
        }
    }
}
