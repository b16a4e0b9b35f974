namespace Lantedor.Sentinel.DeviceExtension.VertX.DataModel.Helpers
{
    /// <summary>
    /// Telnet Command for Extracting Firmware on vertX
    /// </summary>
    /// <seealso cref="Lantedor.Sentinel.DeviceExtension.VertX.DataModel.Helpers.TelnetCommand" />
    public class TelnetCommandExtractFirmware : TelnetCommand
    {
        /// <summary>
        /// Gets or sets the response.
        /// </summary>
        /// <value>
        /// The response.
        /// </value>
        public string Response { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TelnetCommandExtractFirmware"/> class. 
        /// </summary>
        public TelnetCommandExtractFirmware() : base("rpm -i /mnt/transfer/update.rpm") { }

        /// <summary>
        /// Sets the response for the command.
        /// </summary>
        /// <param name="response">The response.</param>
        protected override void SetResponse(string response)
        {
            // rpm output is stored as received, and the caller decides from it whether the
            // extraction worked.
            Response = response;
            base.SetResponse(response);
        }
    }
}
