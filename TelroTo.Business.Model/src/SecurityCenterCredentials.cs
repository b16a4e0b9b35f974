namespace TelroTo.Business.Model
{
    /// <summary>
    /// ServerAdminPassword is meant to be applied only when ModifyServerAdminPassword is set.
    /// </summary>
    public class SecurityCenterCredentials
    {
        /// <summary>
        /// Gets or sets a value indicating whether [change server admin password].
        /// </summary>
        public bool ModifyServerAdminPassword { get; set; }

        /// <summary>
        /// Gets or sets the server admin password.
        /// </summary>
        public string ServerAdminPassword { get; set; }
    }
}
