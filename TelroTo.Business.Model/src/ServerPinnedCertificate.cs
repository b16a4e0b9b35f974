namespace TelroTo.Business.Model
{
    /// <summary>
    /// A pinned certificate of a server this service connects to, and the endpoint it was pinned for.
    /// </summary>
    public class ServerPinnedCertificate : PinnedCertificate
    {
        public string Endpoint { get; set; }
    }
}
