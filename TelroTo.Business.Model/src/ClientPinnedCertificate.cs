namespace TelroTo.Business.Model
{
    /// <summary>
    /// A pinned certificate of a client (a secondary service) that may connect to this one.
    /// </summary>
    public class ClientPinnedCertificate : PinnedCertificate
    {
    }
}
