namespace Lantedor.Sentinel.DeviceExtension.VertX.DataModel.Helpers
{
    /// <summary>
    /// This command holds the response to the rollback command.
    /// </summary>
    /// <seealso cref="Lantedor.Sentinel.DeviceExtension.VertX.DataModel.Helpers.TelnetCommand" />
    internal class TelnetCommandRollback : TelnetCommand
    {
        /// <summary>
        /// Gets or sets the response.
        /// </summary>
        /// <value>
        /// The response.
        /// </value>
        public string Response { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TelnetCommandRollback" /> class.
        /// </summary>
        public TelnetCommandRollback() : base("/sbin/rollback") { }

        /// <summary>
        /// Sets the response for the command.
        /// </summary>
        /// <param name="response">The response.</param>
        protected override void SetResponse(string response)
        {
            Response = response;
            base.SetResponse(response);
        }
    }
}
