namespace Lantedor.Sentinel.DeviceExtension.VertX.DataModel.Helpers
{
    /// <summary>
    /// This class handles the disconnect between the Edge and the server.
    /// </summary>
    /// <seealso cref="Lantedor.Sentinel.DeviceExtension.VertX.DataModel.Helpers.TelnetCommand" />
    internal class TelnetCommandDisconnect : TelnetCommand
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="TelnetCommandDisconnect"/> class. 
        /// </summary>
        public TelnetCommandDisconnect() : base(string.Empty) { }
        #endregion
    }
}
