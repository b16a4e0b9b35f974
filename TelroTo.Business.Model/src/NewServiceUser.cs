namespace TelroTo.Business.Model
{
    /// <summary>The Windows account the update service is to run as, with its password.</summary>
    public class NewServiceUser
    {
        public string Username { get; set; }
        public string Password { get; set; }
    }
}
