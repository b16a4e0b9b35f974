namespace TelroTo.Business.Model
{
    /// <summary>
    /// The account the service runs under; Key is the protected form of its password.
    /// </summary>
    public class GusServiceUserCredentials
    {
        public string Username { get; set; }

        public string Key { get; set; }
    }
}
