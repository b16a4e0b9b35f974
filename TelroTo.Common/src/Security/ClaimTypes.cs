namespace TelroTo.Common.Security
{
    /// <summary>
    /// Constant values for JSON Web Token claim types
    /// </summary>
    public static class ClaimTypes
    {
        /// <summary>
        /// These must stay identical to the matching constants in
        /// Authentication.Constants.ClaimTypes.
        /// </summary>
        public const string GusId = @"https://schemas.lantedor.com/gus/identity/claims/v1/gusid";
        
        public const string ThumbprintSha256 = @"https://schemas.lantedor.com/gus/identity/claims/v1/thumbprintsha256";
    }
}
