namespace TelroTo.Common.Authentication.Constants
{
    /// <summary>
    /// Constant values for authentication types
    /// </summary>
    public static class AuthenticationTypes
    {
        /// <summary>
        /// Scheme name compared as a plain string in authentication headers.
        /// </summary>
        public const string Bearer = "Bearer";
    }
}
