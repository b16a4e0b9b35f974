/*
 * Classifies a logon status message into a ProxyReturnCodeStatus by comparing it with localized
 * strings from the resource table. GetStatus tests the text against fixed groups of resource ids
 * in order: the success group first, then the normal group, then the error group. Each test calls
 * IsReturnCode, which looks up the localized text for one id and compares it with the message. The
 * message text itself, not a numeric code, decides the status, and
 * ProxyReturnCodeToForegroundConverter uses the result to pick a brush.
 */
using System;
using System.Linq;

namespace Lantedor.Platform.Windows.Controls.Logon
{
    /// <summary>
    /// Return code helper
    /// </summary>
    public class ProxyReturnCodeHelper
    {
        /// <summary>
        /// Gets the status based on a specific text
        /// </summary>
        public static ProxyReturnCodeStatus GetStatus(string testString)
        {
            // A null or empty message is classified as None before any lookup, so IsReturnCode
            // never receives a null testString.
            if (string.IsNullOrEmpty(testString))
            {
                return ProxyReturnCodeStatus.None;
            }

            // Groups are tested in order and the first match wins, so a text that matches an entry
            // here returns Success without the later groups being evaluated.
            if (IsReturnCode(testString, 5144) /*Success_Description*/ ||
                IsReturnCode(testString, 8536) /*PwdExpToLowThresh_Description*/ ||
                IsReturnCode(testString, 679) /*PwdExpTime_Description*/)
            {
                return ProxyReturnCodeStatus.Success;
            }

            // The 680 entry passes exactString false, so any message that merely contains that
            // localized text, for example with extra detail appended, is still classified as
            // Normal.
            if (IsReturnCode(testString, 11090) /*LicenseActivationNeeded_Description*/ ||
                IsReturnCode(testString, 680, false) /*NetworkProblem_Description*/)
            {
                return ProxyReturnCodeStatus.Normal;
            }

            // An exact match against any of these strings gives Error, but only when none of the
            // Success or Normal entries matched first.
            if (IsReturnCode(testString, 671) /*UserDisabled_Description*/ ||
                IsReturnCode(testString, 672) /*UserMustChangePwd_Description*/ ||
                IsReturnCode(testString, 673) /*UserExpired_Description*/ ||
                IsReturnCode(testString, 674) /*UserEffective_Description*/ ||
                IsReturnCode(testString, 675) /*ActivationNotAuthorized_Description*/ ||
                IsReturnCode(testString, 974) /*TimeOut_Text*/ ||
                IsReturnCode(testString, 2429) /*NeedLicense_Description*/ ||
                IsReturnCode(testString, 2430) /*NeedNoLicense_Description*/ ||
                IsReturnCode(testString, 2431) /*LicenseViolated_Description*/ ||
                IsReturnCode(testString, 2438) /*NoLicense_Description*/ ||
                IsReturnCode(testString, 671) /*ErrorLogonDisable_Description*/ ||
                IsReturnCode(testString, 7287) /*ErrorLogonUserDisabled_Description*/ ||
                IsReturnCode(testString, 7288) /*ErrorLogonUserMustChangePwd_Description*/ ||
                IsReturnCode(testString, 7289) /*ErrorLogonUserExpired_Description*/ ||
                IsReturnCode(testString, 7290) /*ErrorLogonUserNotYetEffective_Description*/ ||
                IsReturnCode(testString, 7576) /*ErrorLogonDBDown_Description*/ ||
                IsReturnCode(testString, 7785) /*NoWildLicense_Description*/ ||
                IsReturnCode(testString, 8631) /*Start_pwd_activation_Description*/ ||
                IsReturnCode(testString, 8632) /*Start_pwd_error_Description*/ ||
                IsReturnCode(testString, 9437) /*LicenseAuthExpired_Description*/ ||
                IsReturnCode(testString, 9760) /*ActivationNotAuthorized_Description*/ ||
                IsReturnCode(testString, 11089) /*LicenseIsRestricted_Description*/ ||
                IsReturnCode(testString, 12097) /*ErrorLogonBadCertificate_Description*/ ||
                IsReturnCode(testString, 678) /*ErrorLogonPwdExpire_Description */)
            {
                return ProxyReturnCodeStatus.Error;
            }

            // Fall through, normal
            return ProxyReturnCodeStatus.None;
        }

        /// <summary>
        /// Helper to return teh proper proxy return status
        /// </summary>
        private static bool IsReturnCode(string testString, int code, bool exactString = true)
        {
            // The resource string is fetched again on every call, and the comparison is made
            // against this localized text rather than against the number.
            var actual = Sentinel.Resources.TLanguage.GetString(code);
            if (exactString)
            {
                // string.Equals is ordinal and case-sensitive, so a difference in case or in
                // surrounding whitespace means no match.
                return testString.Equals(actual);
            }
            // This substring match is also ordinal and case-sensitive, and it is reached only
            // where GetStatus passes exactString false.
            return (testString.Contains(actual));
        }
    }
}
