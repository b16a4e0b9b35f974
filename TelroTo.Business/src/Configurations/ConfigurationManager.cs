/*
 * Keeps a shared string-to-string store of additional information plus helpers that check and
 * format such pairs. SetAdditionnalInformation replaces the whole store, while
 * IsServiceUsernameAndPasswordValid checks just the entries under the two given keys and copies
 * each passing one into the store, stopping at the first failure. The formatters turn pairs into
 * key=value strings and wrap non-blank values in double quotes, the password formatter first
 * escaping the quotes it contains.
 */
using System.Collections.Generic;
using System.Linq;
using TelroTo.Common.Extensions;
using TelroTo.Common.Logging;

namespace TelroTo.Business.Configurations
{
    public class ConfigurationManager : IConfigurationManager
    {
        protected readonly Dictionary<string, string> m_additionnalInformation;

        #region Constructors

        public ConfigurationManager()
        {
            m_additionnalInformation = new Dictionary<string, string>();
        }

        #endregion

        #region Protected & Private Methods

        public virtual void SetAdditionnalInformation(IDictionary<string, string> additionnalInformation)
        {
            // Clearing first means keys missing from the new dictionary don't linger from an
            // earlier call.
            m_additionnalInformation.Clear();

            foreach (KeyValuePair<string, string> kvp in additionnalInformation)
            {
                m_additionnalInformation.Add(kvp.Key, kvp.Value);
            }
        }

        protected IEnumerable<string> GetFormattedAdditionnalInformation(IDictionary<string, string> additionnalInformation)
        {
            // Nothing is quoted or escaped here: a pair with key A and value 1 gives A=1. ToList
            // builds the strings at once, so later changes to the dictionary don't show in the
            // result.
            return additionnalInformation.Select(x => x.Key + "=" + x.Value).ToList();
        }

        protected bool IsServiceUsernameAndPasswordValid(IDictionary<string, string> additionnalInformation,
                                                               string serviceUsernameKey, string passwordKey)
        {
            // Entries under other keys are neither checked nor copied into the store.
            IEnumerable<KeyValuePair<string, string>> serviceUserpasswordAndUsername =
                additionnalInformation.Where(keyValuePair => keyValuePair.Key == serviceUsernameKey || keyValuePair.Key == passwordKey);

            foreach (var serviceUsernameOrServicePassword in serviceUserpasswordAndUsername)
            {
                string key = serviceUsernameOrServicePassword.Key;
                string value = serviceUsernameOrServicePassword.Value;

                if (key == serviceUsernameKey)
                {
                    if (!IsServiceUsernameValid(value))
                    {
                        return false;
                    }
                }
                else if (key == passwordKey)
                {
                    if (!IsPasswordValid(value))
                    {
                        return false;
                    }
                }

                // Reached only after the check passes; the indexer overwrites an existing key, and
                // entries stored before a later failure are not removed.
                m_additionnalInformation[key] = value;
            }

            // Also true when neither key is present.
            return true;
        }

        protected bool IsServiceUsernameValid(string username)
        {
            return !username.Any(x => x.Equals('/') ||
                                      x.Equals('[') ||
                                      x.Equals(']') ||
                                      x.Equals(':') ||
                                      x.Equals(';') ||
                                      x.Equals('|') ||
                                      x.Equals('=') ||
                                      x.Equals(',') ||
                                      x.Equals('+') ||
                                      x.Equals('*') ||
                                      x.Equals('?') ||
                                      x.Equals('<') ||
                                      x.Equals('>'));
        }

        protected bool IsPasswordValid(string password)
        {
            // Fails on a trailing backslash or on two backslashes followed by a double quote: ab\
            // fails, a\b passes, and an empty password passes.
            return !password.EndsWith(@"\") && !password.Contains(@"\\""");
        }

        protected virtual KeyValuePair<string, string> GetServiceUsernameAdditionalInformation(KeyValuePair<string, string> kvp)
        {
            string value = GetSpaceEscapedAdditionalInformation(kvp.Value);

            return new KeyValuePair<string, string>(kvp.Key, value);
        }

        protected virtual KeyValuePair<string, string> GetServiceUserPasswordAdditionalInformation(KeyValuePair<string, string> kvp)
        {
            string value = kvp.Value;
            // Each double quote gains a backslash before the wrapping: ab"c becomes ab\"c, then
            // "ab\"c".
            value = value.Replace("\"", "\\\"");
            value = GetSpaceEscapedAdditionalInformation(value);

            return new KeyValuePair<string, string>(kvp.Key, value);
        }
        
        /// <summary>
        /// Private, so the base formatters above always call this version, never a subclass helper
        /// of the same name.
        /// </summary>
        private string GetSpaceEscapedAdditionalInformation(string str)
        {
            string value = str;

            // Add escaped double quotes so the custom action knows a space
            // is not a parameter separator.
            if (value.Trim() != string.Empty)
            {
                value = "\"" + value + "\"";
            }

            return value;
        }

        #endregion
    }
}
