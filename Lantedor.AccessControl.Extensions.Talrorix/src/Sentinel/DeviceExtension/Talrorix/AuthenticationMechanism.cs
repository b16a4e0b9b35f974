namespace Lantedor.Sentinel.DeviceExtension.Talrorix
{
    /// <summary>
    /// Enumerates the possible authentication mechanisms to use in login.
    /// </summary>
    public enum AuthenticationMechanism
    {
        /// <summary>
        /// JWT token.
        /// </summary>
        Token,

        /// <summary>
        /// Username & password.
        /// </summary>
        Basic,
    }
}
