/*
 * Token parameter name and the fixed user name for Security Center web tokens.
 */
namespace TelroTo.Common.Authentication.Constants
{
    public static class SecurityCenterWebTokenParameters
    {
        public const string Token = "token";
        
        public const string UserName = "SecurityCenterAdmin";
    }
}
