/*
 * Fixes the claim type names used in JSON Web Tokens, all under one versioned v1 URI prefix; the
 * strings are matched as they stand, so changing one makes claims written under the old name stop
 * matching.
 */
namespace TelroTo.Common.Authentication.Constants
{
    /// <summary>
    /// UpdaterService Constant values for JSON Web Token claim types
    /// </summary>
    public static class ClaimTypes
    {
        public const string TokenVersion = @"https://schemas.lantedor.com/gus/identity/claims/v1/tokenversion";

        public const string UserName = @"https://schemas.lantedor.com/gus/identity/claims/v1/username";
        
        public const string Privilege = @"https://schemas.lantedor.com/gus/identity/claims/v1/privilege";

        /// <summary>
        /// GusId and ThumbprintSha256 hold the same strings as TelroTo.Common.Security.ClaimTypes,
        /// so a change to either must be made in both classes.
        /// </summary>
        public const string GusId = @"https://schemas.lantedor.com/gus/identity/claims/v1/gusid";
        
        public const string ThumbprintSha256 = @"https://schemas.lantedor.com/gus/identity/claims/v1/thumbprintsha256";
        
        public const string AuthenticationType = @"https://schemas.lantedor.com/gus/identity/claims/v1/authenticationtype";
        
        public const string IpAddress = @"https://schemas.lantedor.com/gus/identity/claims/v1/ipaddress";
        
        public const string SecurityCenterUserName = @"https://schemas.lantedor.com/gus/identity/claims/v1/securitycenterusername";
    }
}
