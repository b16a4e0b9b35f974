// Stand-in for the host platform's result of a passive (browser) sign-in (Lantedor.Platform.Security.Authentication.Passive.PassiveAuthSignInResult).
namespace Lantedor.Platform.Security.Authentication.Passive
{
    public class PassiveAuthSignInResult
    {
        public AuthResult Result { get; set; }

        /// <summary>The exception that ended the sign-in, or null.</summary>
        public System.Exception CaughtException { get; set; }

        /// <summary>The token the sign-in returned, or null when it failed.</summary>
        public SerializedSecurityToken Token { get; set; }
    }
}
