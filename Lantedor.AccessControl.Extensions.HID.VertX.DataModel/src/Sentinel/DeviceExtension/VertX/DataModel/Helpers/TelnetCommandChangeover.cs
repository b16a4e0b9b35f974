namespace Lantedor.Sentinel.DeviceExtension.VertX.DataModel.Helpers
{
    /// <summary>
    /// This command holds the response to the changeover command.
    /// </summary>
    /// <seealso cref="TelnetCommand" />
    public class TelnetCommandChangeover : TelnetCommand
    {
        /// <summary>
        /// Gets or sets the response.
        /// </summary>
        /// <value>
        /// The response.
        /// </value>
        public string Response { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TelnetCommandChangeover" /> class.
        /// </summary>
        public TelnetCommandChangeover() : base("/sbin/changeover") { }

        /// <summary>
        /// Sets the response for the command.
        /// </summary>
        /// <param name="response">The response.</param>
        protected override void SetResponse(string response)
        {
            // The raw output is kept unparsed, and deciding whether the changeover worked is left
            // to the caller.
            Response = response;
            base.SetResponse(response);
        }
    }
}
