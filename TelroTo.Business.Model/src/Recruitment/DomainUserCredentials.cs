namespace TelroTo.Business.Model.Recruitment
{
    /// <summary>
    /// The domain account used to reach a machine being recruited.
    /// </summary>
    public class DomainUserCredentials
    {
        public string Username { get; set; }

        public string Password { get; set; }
    }
}
