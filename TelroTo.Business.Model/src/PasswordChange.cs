namespace TelroTo.Business.Model
{
    /// <summary>
    /// A requested change of the service password: the current one, and the new one typed twice.
    /// All three empty means no change.
    /// </summary>
    public class PasswordChange
    {
        public string CurrentPassword { get; set; }

        public string NewPassword { get; set; }

        public string NewPasswordRepeat { get; set; }
    }
}
