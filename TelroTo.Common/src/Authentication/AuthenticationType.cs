namespace TelroTo.Common.Authentication
{
    /// <summary>
    /// Authentication method used in authentication token 
    /// </summary>
    public enum AuthenticationType
    {
        /// <summary>
        /// No explicit values, so reordering these members would change the numbers they map to.
        /// </summary>
        None,
        Password,
        SecurityCenterWebToken
    }
}
