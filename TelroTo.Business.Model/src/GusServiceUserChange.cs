namespace TelroTo.Business.Model
{
    /// <summary>
    /// A requested change of the account the service runs under: none, back to the default
    /// account, or to the given credentials.
    /// </summary>
    public class GusServiceUserChange
    {
        public bool Modify { get; set; }

        public bool IsDefault { get; set; }

        public UserCredentials Credentials { get; set; }
    }
}
