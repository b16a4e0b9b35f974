/*
 * Grant type strings: one for each AuthenticationType except None, plus debug.
 */
namespace TelroTo.Common.Authentication.Constants
{
    public static class GrantTypes
    {
        public const string Password = "password";

        public const string SecurityCenterWebToken = "sc_web_token";

        public const string Debug = "debug";
    }
}
