namespace Lantedor.Sentinel.DeviceExtension.VertX.DataModel.Helpers
{
    /// <summary>
    /// This class provides the parameters for commands that itself process the response
    /// outside the specialized telnet command.
    /// </summary>
    /// <seealso cref="Lantedor.Sentinel.DeviceExtension.VertX.DataModel.Helpers.TelnetCommand" />
    internal class TelnetCommandWithRawResponse : TelnetCommand
    {
        #region Properties
        /// <summary>
        /// Gets the raw response from the EDGE
        /// </summary>
        /// <value>
        /// The raw response.
        /// </value>
        public string RawResponse
        {
            // Before a response arrives this reads as an empty string, never null.
            get => m_rawResponse ?? string.Empty;
        }

        private string m_rawResponse;

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="TelnetCommandWithRawResponse"/> class.
        /// </summary>
        /// <param name="command">The command.</param>
        public TelnetCommandWithRawResponse(string command) : base(command) { }

        #endregion

        #region Overrides of TelnetCommand

        /// <summary>
        /// Sets the raw response.
        /// </summary>
        /// <param name="response">The response</param>
        protected override void SetResponse(string response)
        {
            m_rawResponse = response;
            base.SetResponse(response);
        }
        #endregion
    }
}
