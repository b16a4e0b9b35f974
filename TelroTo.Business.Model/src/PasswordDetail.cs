namespace TelroTo.Business.Model
{
    /// <summary>
    /// Password Detail object.
    /// </summary>
    public class PasswordDetail
    {
        /// <summary>
        /// Gets or sets the current password. The current password.
        /// </summary>
        public string CurrentPassword { get; set; }

        /// <summary>
        /// Gets or sets the new password. The new password.
        /// </summary>
        public string NewPassword { get; set; }

        /// <summary>
        /// Gets or sets the password confirmation. Validate if password match.
        /// </summary>
        public string PasswordConfirmation { get; set; }

        /// <summary>
        /// Gets or sets the config tool username.
        /// </summary>
        public string ConfigToolUsername { get; set; }

        /// <summary>
        /// Gets or sets the config tool password.
        /// </summary>
        public string ConfigToolPassword { get; set; }
    }
}
