/*
 * Request parameter names for debug authentication: user name, password and API key.
 */
namespace TelroTo.Common.Authentication.Constants
{
    public static class DebugParameters
    {
        public const string Username = "username";
        
        public const string Password = "password";
        
        public const string ApiKey = "api_key";
    }
}
