namespace TelroTo.Business.Model
{
    /// <summary>Represents changes to webproxy configuration</summary>
    public class WebProxyChange
    {
        /// <summary>Gets or sets if changes must be modified</summary>
        /// <value>if changes must be modified</value>
        public bool Modify { get; set; }

        /// <summary>Gets or sets the ip address</summary>
        /// <value>the ip address</value>
        public string Address { get; set; }

        /// <summary>Gets or sets the user credentials changes</summary>
        /// <value>the user credentials changes</value>
        public GusServiceUserChange UserCredentialsChange { get; set; }
    }
}
