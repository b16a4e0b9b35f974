namespace TelroTo.Core.Models
{
    /// <summary>
    /// A request to change the update service password: the current one and the new one. The
    /// engine turns it into a PasswordChange with the new password repeated.
    /// </summary>
    public class ChangePassword
    {
        public string CurrentPassword { get; set; }
        public string NewPassword { get; set; }
    }
}
