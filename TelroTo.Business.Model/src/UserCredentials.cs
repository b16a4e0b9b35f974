namespace TelroTo.Business.Model
{
    /// <summary>Represents user credentials</summary>
    public class UserCredentials
    {
        /// <summary>Gets or sets username</summary>
        /// <value>the username</value>
        public string Username { get; set; }

        /// <summary>Gets or sets password</summary>
        /// <value>the password</value>
        public string Password { get; set; }
    }
}
