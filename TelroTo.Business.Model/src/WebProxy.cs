namespace TelroTo.Business.Model
{
    /// <summary>Represents webproxy configuration</summary>
    public class WebProxy
    {
        /// <summary>Gets or sets the ip address</summary>
        /// <value>the ip address</value>
        public string Address { get; set; }

        /// <summary>Gets or sets the user credentials</summary>
        /// <value>the user credentials</value>
        public UserCredentials UserCredentials { get; set; }
    }
}
