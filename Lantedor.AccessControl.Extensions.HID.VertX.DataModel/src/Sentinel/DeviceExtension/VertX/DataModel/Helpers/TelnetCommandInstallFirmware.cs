namespace Lantedor.Sentinel.DeviceExtension.VertX.DataModel.Helpers
{
    /// <summary>
    /// Telnet command for installing firmware on vertX
    /// </summary>
    /// <seealso cref="Lantedor.Sentinel.DeviceExtension.VertX.DataModel.Helpers.TelnetCommand" />
    public class TelnetCommandInstallFirmware : TelnetCommand
    {
        /// <summary>
        /// Gets or sets the response.
        /// </summary>
        /// <value>
        /// The response.
        /// </value>
        public string Response { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TelnetCommandInstallFirmware" /> class.
        /// </summary>
        public TelnetCommandInstallFirmware(string boardType) : base(string.Format("/tmp/rpm/rpm_post_install {0}-FileSystems.pkg", boardType)) { }

        /// <summary>
        /// Sets the response for the command.
        /// </summary>
        /// <param name="response">The response.</param>
        protected override void SetResponse(string response)
        {
            // The post-install output is kept as received, with no check for success here.
            Response = response;
            base.SetResponse(response);
        }
    }
}
