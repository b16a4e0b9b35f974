namespace TelroTo.Business.Model
{
    /// <summary>
    /// An address by which the main server is reached, and of which kind it is.
    /// </summary>
    public class ServerAddress
    {
        public string Address { get; set; }

        public ServerAddressTypes Type { get; set; }
    }
}
